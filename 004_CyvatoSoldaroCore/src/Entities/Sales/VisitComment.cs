using System.ComponentModel.DataAnnotations.Schema;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Core.Entities.Sales
{
    /// <summary>
    /// Each comment belongs to one plan detail row (RepresentativeVisitPlanDetail) through VisitId,
    /// not to the plan master.
    /// </summary>
    [Table("VisitComments", Schema = "Sales")]
    public class VisitComment : BaseEntity
    {
        public string Message { get; set; }
        public int VisitId { get; set; }

        /// <summary>
        /// Flag to indicate if this comment is the main summary or a regular comment
        /// </summary>
        public bool IsMain { get; set; }

        public virtual RepresentativeVisitPlanDetail Visit { get; set; }
    }
}
