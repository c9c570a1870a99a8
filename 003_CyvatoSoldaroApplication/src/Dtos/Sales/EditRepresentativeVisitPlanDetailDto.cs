/*
 * Input for one planned visit within a representative visit plan, linked to its master by
 * RepresentativeVisitPlanMasterId, with a Sort value, a salesperson note and a nested list of
 * objective-plan edits.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Sales;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class EditRepresentativeVisitPlanDetailDto : IBaseIdNullable
    {
        /// <summary>
        /// Nullable to satisfy IBaseIdNullable.
        /// </summary>
        public int? Id { get; set; }
        public string? Note { get; set; }
        public int ClientId { get; set; }
        public DateTime Date { get; set; }
        public int VisitTypeId { get; set; }
        public VisitStatus Status { get; set; }
        public string SalesPersonNote { get; set; }
        public int RepresentativeVisitPlanMasterId { get; set; }
        public int Sort { get; set; }
        public List<EditVisitObjectivePlanDto> VisitObjectivePlans { get; set; }
    }
}
