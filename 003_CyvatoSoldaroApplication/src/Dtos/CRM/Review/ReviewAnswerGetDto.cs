/*
 * Read form of an answer option; it carries no ReviewQuestionId, only names and an optional point
 * and sort.
 */
using Core.Common;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ReviewAnswerGetDto : BaseEntityGetTrace
    {
        public string NameAr { get; set; } = null!;
        public string NameEn { get; set; } = null!;
        public int? Point { get; set; }
        public int? Sort { get; set; }
    }
}
