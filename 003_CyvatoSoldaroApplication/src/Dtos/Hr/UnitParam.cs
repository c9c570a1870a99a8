/*
 * Paged unit filter by either name, with IsActive nullable so it may be left unset.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class UnitParam:PaginationParam
    {
        public string? NameEn { get; set; }
        public string? NameAr { get; set; } 
        public bool? IsActive { get; set; } 
    }
}
