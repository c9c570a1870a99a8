/*
 * Carries representative visit plans. A plan master holds a salesperson, a date range and an
 * optional list of visits, and further shapes handle filtering, copying and changing a plan's
 * status. VisitCalcDto asks for visits to be spread over a date range, and each resulting visit
 * comes back as a VisitCalcResultDto. PagedVisitsResult pages those results with a total count,
 * and VisitDashboardCountsDto counts visits by state.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Sales;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class EditRepresentativeVisitPlanMasterDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public int SalesPersonId { get; set; }
        /// <summary>
        /// This field is nullable here but is a plain int in VisitCalcDto. A plan can therefore be
        /// saved with no daily figure, while a calculation request always has a number, which is 0
        /// if the caller sends none.
        /// </summary>
        public int? TotalVisitDaily { get; set; }
        public List<EditRepresentativeVisitPlanDetailDto>? Visits { get; set; }
    }

    public class RepresentativeVisitPlanMasterParam : PaginationParam
    {
        public string? SalesPersonName { get; set; }
        public int? SalesPersonId { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public PlanStatus? Status { get; set; }
    }

    /// <summary>
    /// Copies plan Id, with its visits a month later, under a new name and date range.
    /// </summary>
    public class CopyPlan
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
    }

    public class ChangeStatusVM
    {
        public int Id { get; set; }
        public PlanStatus Status { get; set; }
    }

    /// <summary>
    /// Spreads visits to the given clients over the days from DateFrom to DateTo, TotalVisitDaily a
    /// day, each with the same visit type and objectives.
    /// </summary>
    public class VisitCalcDto
    {
        public List<int> ClientIds { get; set; } = new();
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public int TotalVisitDaily { get; set; }
        public int VisitTypeId { get; set; }
        /// <summary>
        /// Despite the singular name, this is a list of objective ids. Each result row carries its
        /// own list in VisitObjectivePlans.
        /// </summary>
        public List<int> VisitObjectiveId { get; set; } = new();
    }

    public class VisitCalcResultDto
    {
        public int Id { get; set; }
        public int ClientId { get; set; }
        public string ClientName { get; set; }
        public DateTime Date { get; set; }
        public int VisitTypeId { get; set; }
        public List<int> VisitObjectivePlans { get; set; }
        /// <summary>
        /// Coordinates are nullable strings, so a client with no stored location still yields a
        /// row.
        /// </summary>
        public string? Lat { get; set; }
        public string? Lng { get; set; }
        public int Sort { get; set; }
        public VisitStatus Status { get; set; }
        public string? Note { get; set; }
    }

    public class PagedVisitsResult
    {
        public List<VisitCalcResultDto> Visits { get; set; }
        /// <summary>
        /// TotalVisits is the count of all matching visits, while Visits holds only the current
        /// page of them.
        /// </summary>
        public int TotalVisits { get; set; }
    }

    public class VisitDashboardCountsDto
    {
        public int TotalVisits { get; set; }
        public int Scheduled { get; set; }
        public int Completed { get; set; }
        public int Overdue { get; set; }
    }
}
