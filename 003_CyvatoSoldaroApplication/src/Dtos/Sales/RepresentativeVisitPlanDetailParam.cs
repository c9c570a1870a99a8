/*
 * Paged filter for planned visits: optional id, note, client, date range, visit type, status,
 * type, salesperson note, plan master and salesperson, plus ExceptId and a list of specific days.
 */
using Cyvato.Soldaro.Core.Entities.Sales;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class RepresentativeVisitPlanDetailParam : global::Application.Common.Pagination.PaginationParam
    {
        public int? Id { get; set; }
        public string? Note { get; set; }
        public int? ClientId { get; set; }
        public string? ClientName { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int? VisitTypeId { get; set; }
        public string? VisitTypeNameEn { get; set; }
        public string? VisitTypeNameAr { get; set; }
        public VisitStatus? Status { get; set; }
        public TypeStatusVisit? Type { get; set; }
        public string? SalesPersonNote { get; set; }
        public int? RepresentativeVisitPlanMasterId { get; set; }
        public int? SalesPersonId { get; set; }
        public int? ExceptId { get; set; }
        /// <summary>
        /// Starts as an empty list, so it is never null unless assigned, unlike the other filter
        /// fields, which all default to null.
        /// </summary>
        public List<DateTime> DaysSelected { get; set; } = new List<DateTime>();
    }
}
