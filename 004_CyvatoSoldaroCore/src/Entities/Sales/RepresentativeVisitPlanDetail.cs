using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Sales.Visit;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales
{
    /// <summary>
    /// One client visit within a representative's plan, with timing, status, reasons and comments.
    /// </summary>
    [Table("RepresentativeVisitPlanDetails", Schema = "Sales")]
    public class RepresentativeVisitPlanDetail : BaseEntity
    {
        public string? Note { get; set; }
        public int ClientId { get; set; }
        /// <summary>
        /// Date is the planned day, while StartDate and CompleteDate stay null until the visit
        /// starts and ends.
        /// </summary>
        public DateTime Date { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? CompleteDate { get; set; }
        public int VisitTypeId { get; set; }
        public VisitStatus Status { get; set; }
        public string? SalesPersonNote { get; set; }
        public int RepresentativeVisitPlanMasterId { get; set; }
        /// <summary>
        /// Position of the visit within its plan.
        /// </summary>
        public int Sort { get; set; }
        public TypeStatusVisit? Type { get; set; }
        /// <summary>
        /// Cancel and reschedule reasons each pair a free-text note with an optional lookup id.
        /// </summary>
        public string? CancelReasonNote { get; set; }
        public int? VisitCancelReasonId { get; set; }
        public string? RescheduleReasonNote { get; set; }
        public int? VisitRescheduleReasonId { get; set; }
        public string? Path { get; set; }
        /// <summary>
        /// Nullable, but new visits start as not notified.
        /// </summary>
        public bool? IsNotificationSent { get; set; } = false;
        public TbAgent Client { get; set; }
        public VisitType VisitType { get; set; }
        public VisitCancelReason VisitCancelReason { get; set; }
        public VisitRescheduleReason VisitRescheduleReason { get; set; }
        public List<VisitObjectivePlan> VisitObjectivePlans { get; set; }
        public List<VisitComment> VisitComments { get; set; }
        public RepresentativeVisitPlanMaster RepresentativeVisitPlanMaster { get; set; }
        public virtual ICollection<VisitCategory> VisitCategories { get; set; }

    }
}
