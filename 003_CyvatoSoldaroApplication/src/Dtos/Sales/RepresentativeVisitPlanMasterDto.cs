/*
 * Shapes for a representative's visit plan: a traced list row with name, date range, salesperson,
 * visit and completed-visit counts, optional daily visit total and plan status with its name; and
 * a by-id shape carrying the plan's visits as full GetRepresentativeVisitPlanDetailByIdDto rows.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Sales;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class RepresentativeVisitPlanMasterDto : global::Core.Common.BaseEntityGetTrace
    {
        public string Name { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public int SalesPersonId { get; set; }
        public string SalesPersonName { get; set; }
        public int VisitsCount { get; set; }
        public int VisitsCompleteCount { get; set; }
        public int? TotalVisitDaily { get; set; }
        public PlanStatus Status { get; set; }
        public string? StatusName { get; set; }
    }



    public class GetRepresentativeVisitPlanMasterByIdDto
    {
        /// <summary>
        /// Plain int Id here, not the traced base type the list row uses.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public int SalesPersonId { get; set; }
        public string SalesPersonName { get; set; }
        public int? TotalVisitDaily { get; set; }
        public List<GetRepresentativeVisitPlanDetailByIdDto> Visits { get; set; }
    }
}
