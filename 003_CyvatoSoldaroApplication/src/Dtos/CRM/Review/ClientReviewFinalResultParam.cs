/*
 * Paged filter for review final results; the nullable fields can be left unset, while NameAr and
 * NameEn are non-nullable strings that still start null.
 */
using Application.Common.Pagination;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewFinalResultParam : PaginationParam
    {
        public string NameAr { get; set; } = null!;
        public string NameEn { get; set; } = null!;
        public string? Note { get; set; }
        public bool? IsActive { get; set; }
        public int? ScoreFrom { get; set; }
        public int? ScoreTo { get; set; }
        public string? Color { get; set; }
    }
}
