/*
 * Paging parameters plus optional filters that ApprovalTypeBL.Filter applies when each one is set.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Store;

public class ApprovalTypeParam : PaginationParam
{
    public string? NameAr { get; set; }
    public string? NameEn { get; set; }
    public bool? IsActive { get; set; }
}
