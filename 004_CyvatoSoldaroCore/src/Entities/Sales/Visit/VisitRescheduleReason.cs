using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales.Visit
{
    /// <summary>
    /// Same shape as VisitCancelReason and VisitType, but kept in its own table.
    /// </summary>
    [Table("VisitRescheduleReasons", Schema = "Sales")]
    public class VisitRescheduleReason : BaseEntity
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string? Color { get; set; }
        public bool IsActive { get; set; }
    }
}
