/*
 * Read form of a review question; besides the AnswerType enum it carries AnswerTypeName as
 * optional display text.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Crm;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ReviewQuestionGetDto : BaseEntityGetTrace
    {
        public string NameAr { get; set; } = null!;
        public string NameEn { get; set; } = null!;
        /// <summary>
        /// The bool flags and the int Sort and Point read false and 0 when unset.
        /// </summary>
        public bool IsActive { get; set; }
        public bool IsSendClient { get; set; }
        public int Sort { get; set; }
        public int? Code { get; set; }
        public AnswerType AnswerType { get; set; }
        public string? AnswerTypeName { get; set; }
        public string? Items { get; set; }
        public int Point { get; set; }
        public bool IsSeeMobileApp { get; set; }
        public string? Score { get; set; }
        public bool IsRequired { get; set; }
    }
}
