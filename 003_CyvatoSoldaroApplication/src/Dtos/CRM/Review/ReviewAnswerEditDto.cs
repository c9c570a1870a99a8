/*
 * Editable answer option for a review question; ReviewQuestionId is a required int, while Point
 * and Sort are nullable and may be left empty.
 */
using Cyvato.Soldaro.Core.Common;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ReviewAnswerEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int ReviewQuestionId { get; set; }
        public string NameAr { get; set; } = null!;
        public string NameEn { get; set; } = null!;
        public int? Point { get; set; }
        public int? Sort { get; set; }
    }
}
