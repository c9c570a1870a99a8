/*
 * Editable definition of a review question: bilingual names, flags, sort order, points and an
 * AnswerType enum from the CRM entities namespace.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Crm;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ReviewQuestionEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameAr { get; set; } = null!;
        public string NameEn { get; set; } = null!;
        public bool IsActive { get; set; }
        public bool IsSendClient { get; set; }
        public int Sort { get; set; }
        public int? Code { get; set; }
        /// <summary>
        /// Items and Score are free text whose format is not fixed by this class.
        /// </summary>
        public string? Items { get; set; }
        public int Point { get; set; }
        public AnswerType AnswerType { get; set; }
        public bool IsSeeMobileApp { get; set; }
        public string? Score { get; set; }
        public bool IsRequired { get; set; }
    }
}
