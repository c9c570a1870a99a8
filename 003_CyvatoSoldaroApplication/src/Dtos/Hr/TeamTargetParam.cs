/*
 * Paged team target filter by team name or id, a DateFrom to DateTo window, cost and note, each of
 * them optional.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class TeamTargetParam:PaginationParam
    {
        public string? TeamName { get; set; }
        public int? TeamId { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public decimal? Cost { get; set; }
        public string? Note { get; set; }
    }
}
