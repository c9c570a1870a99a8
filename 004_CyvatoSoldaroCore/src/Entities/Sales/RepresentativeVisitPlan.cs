using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales
{
    /// <summary>
    /// The table name is fixed by this attribute, so renaming the class does not rename the table.
    /// </summary>
    [Table("RepresentativeVisitPlans", Schema = "Sales")]
    public class RepresentativeVisitPlanMaster : BaseEntity
    {
        public string Name { get; set; }
        /// <summary>
        /// New plans start as Draft unless the caller sets another status.
        /// </summary>
        public PlanStatus Status { get; set; } = PlanStatus.Draft;
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public int SalesPersonId { get; set; }

        public TbEmployee SalesPerson { get; set; }
        public List<RepresentativeVisitPlanDetail> Visits { get; set; }
        public int? TotalVisitDaily { get; set; }
    }

    [Table("VisitObjectives", Schema = "Sales")]
    public class VisitObjective : BaseEntity
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public bool IsActive { get; set; }

        public List<VisitObjectivePlan> VisitObjectivePlans { get; set; }
    }

    /// <summary>
    /// The table name comes from nameof, so renaming this class also renames the table and needs a
    /// migration.
    /// </summary>
    [Table(nameof(VisitObjectivePlan), Schema = "Sales")]
    public class VisitObjectivePlan : BaseEntity
    {
        /// <summary>
        /// Nullable, so an objective link can exist without a plan detail; VisitObjectiveId is
        /// always required.
        /// </summary>
        public int? RepresentativeVisitPlanDetailId { get; set; }
        public int VisitObjectiveId { get; set; }

        public RepresentativeVisitPlanDetail RepresentativeVisitPlanDetail { get; set; }
        public VisitObjective VisitObjective { get; set; }
    }

    [Table("VisitTypes", Schema = "Sales")]
    public class VisitType : BaseEntity
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string? Color { get; set; }
        public bool IsActive { get; set; }
    }
}
