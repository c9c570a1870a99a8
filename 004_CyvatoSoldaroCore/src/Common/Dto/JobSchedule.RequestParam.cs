/*
 * Paging parameters for job schedule queries, with an optional date range.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Core.Common.Dto;

public class JobScheduleParam : PaginationParam
{
    public DateTime? DateFrom { get; set; }
    public DateTime? DateTo { get; set; }
}
