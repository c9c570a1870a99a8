/*
 * Row for one planned visit on the traced base entity: client name, phone, city and coordinates,
 * visit date, type names, status with text, plan master name, cancel and reschedule reasons in
 * Arabic and English, file path and comments.
 */
using Cyvato.Soldaro.Core.Entities.Sales;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class RepresentativeVisitPlanDetailDto : global::Core.Common.BaseEntityGetTrace
    {
        public string? Note { get; set; }
        public int ClientId { get; set; }
        public string ClientName { get; set; }
        public string ClientPhone { get; set; }
        public string ClientCity { get; set; }
        /// <summary>
        /// Client coordinates are strings, named ClientLat and ClientLng here rather than Lat and
        /// Lng.
        /// </summary>
        public string ClientLat { get; set; }
        public string ClientLng { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// LocationId defaults to 0 rather than being nullable, so an unset location reads as 0.
        /// </summary>
        public int LocationId { get; set; } = 0;
        public int VisitTypeId { get; set; }
        public string? VisitTypeNameEn { get; set; }
        public string? VisitTypenameAr { get; set; }
        public VisitStatus Status { get; set; }
        public string? StatusValue { get; set; }
        public string SalesPersonNote { get; set; }
        public int RepresentativeVisitPlanMasterId { get; set; }
        public string? RepresentativeVisitPlanMasterName { get; set; }
        public TypeStatusVisit Type { get; set; }
        public string TypeValue { get; set; }
        public int? VisitCancelReasonId { get; set; }
        public string VisitCancelReasonNameAr { get; set; }
        public string VisitCancelReasonNameEn { get; set; }
        public int? VisitRescheduleReasonId { get; set; }
        public string VisitRescheduleReasonNameAr { get; set; }
        public string VisitRescheduleReasonNameEn { get; set; }
        public string? Path { get; set; }
        public List<VisitCommentDto> VisitComments { get; set; }
    }
}
