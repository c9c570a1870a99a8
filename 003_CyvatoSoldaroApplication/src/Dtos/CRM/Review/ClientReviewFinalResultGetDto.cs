/*
 * Read form of a review final result, with the same fields as the edit form and its identity
 * coming from BaseEntityGetTrace instead of a declared Id.
 */
using Core.Common;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewFinalResultGetDto : BaseEntityGetTrace
    {
        public string NameAr { get; set; } = null!;
        public string NameEn { get; set; } = null!;
        public string? Note { get; set; }
        public bool IsActive { get; set; }
        public int ScoreFrom { get; set; }
        public int ScoreTo { get; set; }
        public string Color { get; set; } = null!;
    }
}
