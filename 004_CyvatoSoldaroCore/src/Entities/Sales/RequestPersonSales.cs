using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales
{
    /// <summary>
    /// Client request to the sales person; Cost is the requested amount.
    /// </summary>
    [Table("RequestPersonSales", Schema = "Sales")]
    public class RequestPersonSales : BaseEntity
    {
        public int ClientId { get; set; }
        public TbAgent Client { get; set; }
        public decimal Cost { get; set; }
        public string? Notes { get; set; }
        public string? Response { get; set; }
        /// <summary>
        /// New requests default to asking for a credit limit increase.
        /// </summary>
        public RequestPersonType RequestPersonType { get; set; } = RequestPersonType.IncreaseCreditLimit;
        public RequestPersonStatus RequestPersonStatus { get; set; }


    }
}
