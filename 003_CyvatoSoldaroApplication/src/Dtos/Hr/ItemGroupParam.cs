/*
 * Paged item group filter by either name, with a nullable IsActive that may be omitted.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class ItemGroupParam:PaginationParam
    {
        public string? NameEn { get; set; }
        public string? NameAr { get; set; } 
        public bool? IsActive { get; set; } 
    }
}
