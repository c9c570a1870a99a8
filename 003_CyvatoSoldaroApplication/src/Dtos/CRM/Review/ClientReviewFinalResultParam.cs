using Application.Common.Pagination;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    /// <summary>
    /// Paging filter for score bands.
    /// </summary>
    public class ClientReviewFinalResultParam : PaginationParam
    {
        public string? NameAr { get; set; }
        public string? NameEn { get; set; }
        public string? Note { get; set; }
        public bool? IsActive { get; set; }
        public int? ScoreFrom { get; set; }
        public int? ScoreTo { get; set; }
        public string? Color { get; set; }
    }
}
