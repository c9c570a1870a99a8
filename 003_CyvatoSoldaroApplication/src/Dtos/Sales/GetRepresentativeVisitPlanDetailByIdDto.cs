/*
 * Read shape for one planned visit fetched by id, carrying raw ids and enums next to resolved
 * display values: client name and coordinates, status text, plan master name, type text, cancel
 * and reschedule reasons in Arabic and English, file path and comments.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Sales;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class GetRepresentativeVisitPlanDetailByIdDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string? Note { get; set; }
        public int ClientId { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// Coordinates are kept as strings, not numbers.
        /// </summary>
        public string ?Lat { get; set; }
        public string? Lng { get; set; }
        public int Sort { get; set; }
        public DateTime Date { get; set; }
        public int VisitTypeId { get; set; }
        public VisitStatus Status { get; set; }
        public string? StatusValue { get; set; }
        public string SalesPersonNote { get; set; }
        public int RepresentativeVisitPlanMasterId { get; set; }
        public string? RepresentativeVisitPlanMasterName { get; set; }
       /// <summary>
       /// Objective plans come back as int ids only, while the view DTO carries a string list and
       /// an int list.
       /// </summary>
       public List<int>? VisitObjectivePlans { get; set; }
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
