/*
 * Defines two list rows for client reviews: one shows the final result by name and color, the
 * other sets the client's stated price beside the order price.
 */
using Core.Common;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewGetDto : BaseEntityGetTrace
    {
        public int? OrderId { get; set; }
        public int ClientId { get; set; }
        public string ClientName { get; set; } = null!;
        public DateTime VisitDate { get; set; }
        /// <summary>
        /// These two names are non-nullable with no initializer, so they read null until set.
        /// </summary>
        public string ClientReviewFinalResultNameAr { get; set; }
        public string ClientReviewFinalResultNameEn { get; set; }
        public string ClientReviewFinalResultColor { get; set; } = null!;
        public string? Notes { get; set; }
    }
    public class ClientReviewPriceGetDto : BaseEntityGetTrace
    {
        public int? OrderId { get; set; }
        public int ClientId { get; set; }
        public string ClientName { get; set; } = null!;
        public string TeamName { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// Both prices are nullable, so a row can lack either one; ActionMismatch and FinishedUser
        /// are optional text.
        /// </summary>
        public decimal? ClientPrice { get; set; }
        public decimal? OrderPrice { get; set; }
        public string? Notes { get; set; }
        public string? ActionMismatch { get; set; }
        public string? FinishedUser { get; set; }
        public bool IsReview { get; set; }
        public DateTime VisitDate { get; set; }
    }
}
