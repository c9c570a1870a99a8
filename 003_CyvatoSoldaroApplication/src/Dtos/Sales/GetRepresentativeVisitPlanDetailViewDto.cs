/*
 * Display shape for a planned visit, a wider form of the by-id shape: it adds client city and
 * phone, visit type names in both languages, and an IsRaf flag that defaults to false.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Sales;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class GetRepresentativeVisitPlanDetailViewDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string? Note { get; set; }
        public int ClientId { get; set; }
        public string? CityName { get; set; }
        public string? Lat { get; set; }
        public string? Lng { get; set; }
        public string ClientName { get; set; }
        public string ClientPhone { get; set; }
        public int Sort { get; set; }
        public DateTime Date { get; set; }
        public int VisitTypeId { get; set; }
        public string? VisitTypeNameEn { get; set; }
        public string? VisitTypeNameAr { get; set; }
        public VisitStatus Status { get; set; }
        public string? StatusValue { get; set; }
        public string SalesPersonNote { get; set; }
        public int RepresentativeVisitPlanMasterId { get; set; }
        public string RepresentativeVisitPlanMasterName { get; set; }
        /// <summary>
        /// Two objective lists side by side: VisitObjectivePlans holds strings while ObjectivePlans
        /// holds int ids, so one visit can carry both forms.
        /// </summary>
        public List<string>? VisitObjectivePlans { get; set; }
        public List<int>? ObjectivePlans { get; set; }
        public TypeStatusVisit Type { get; set; }
        public string TypeValue { get; set; }
        /// <summary>
        /// Cancel and reschedule reason ids are nullable; the matching Arabic and English name
        /// strings have no default, so they stay unset until filled.
        /// </summary>
        public int? VisitCancelReasonId { get; set; }
        public string VisitCancelReasonNameAr { get; set; }
        public string VisitCancelReasonNameEn { get; set; }
        public int? VisitRescheduleReasonId { get; set; }
        public string VisitRescheduleReasonNameAr { get; set; }
        public string VisitRescheduleReasonNameEn { get; set; }
        public string? Path { get; set; }
        public bool IsRaf { get; set; } = false;
        public List<VisitCommentDto> VisitComments{ get; set; }
    }
}
