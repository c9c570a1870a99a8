/*
 * Paged filter for review actions; IsActive is nullable so a search can leave the active state
 * unset.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewActionDoingParam : PaginationParam
    {
        public string? NameAr { get; set; } = null!;
        public string? NameEn { get; set; } = null!;
        public bool? IsActive { get; set;}
    }
}
