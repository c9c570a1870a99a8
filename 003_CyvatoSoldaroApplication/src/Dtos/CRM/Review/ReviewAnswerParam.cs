/*
 * Paged filter for answer options where every field is nullable; NameAr and NameEn use null! yet
 * still start null.
 */
using Application.Common.Pagination;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ReviewAnswerParam : PaginationParam
    {
        public int? ReviewQuestionId { get; set; }
        public string? NameAr { get; set; } = null!;
        public string? NameEn { get; set; } = null!;
        public int? Point { get; set; }
        public int? Sort { get; set; }
    }
}
