using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales.Visit
{
    /// <summary>
    /// Same shape as VisitRescheduleReason and VisitType, but kept in its own table.
    /// </summary>
    [Table("VisitCancelReasons", Schema = "Sales")]
    public class VisitCancelReason : BaseEntity
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string? Color { get; set; }
        public bool IsActive { get; set; }
    }
}
