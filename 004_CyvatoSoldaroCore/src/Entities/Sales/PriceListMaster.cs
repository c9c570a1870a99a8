using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales
{
    /// <summary>
    /// Named price list that may be tied to a client group and carries a list-wide discount.
    /// </summary>
    [Table("PriceListMaster", Schema = "Finance")]
    public class PriceListMaster : BaseEntity
    {

        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string? Notes { get; set; }
        public int? ClientGroupId { get; set; }
        public virtual ClientGroup ClientGroup { get; set; }
        /// <summary>
        /// DiscountType decides whether Discount is read as a percent or a fixed amount.
        /// </summary>
        public DiscountType DiscountType { get; set; }
        public decimal Discount { get; set; }
        /// <summary>
        /// Not initialised, so it is null until loaded or assigned.
        /// </summary>
        public virtual ICollection<PriceListDetail> PriceListDetail { get; set; }

    }
}
