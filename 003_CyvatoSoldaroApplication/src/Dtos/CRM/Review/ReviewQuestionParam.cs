/*
 * Paged filter for review questions; every field is nullable, so each can be left out.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Crm;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ReviewQuestionParam:PaginationParam
    {
        public string? NameAr { get; set; }
        public string? NameEn { get; set; }
        /// <summary>
        /// The flags are bool?, so each can hold true, false or null.
        /// </summary>
        public bool? IsActive { get; set; }
        public bool? IsSendClient { get; set; }
        public bool? IsSeeMobileApp { get; set; }
        public int? Sort { get; set; }
        public int? Code { get; set; }
        public string? Items { get; set; }
        public string? Score { get; set; }
        public int? Point { get; set; }
        /// <summary>
        /// The AnswerType enum and its name text are offered as two separate optional fields.
        /// </summary>
        public AnswerType? AnswerType { get; set; }
        public string? AnswerTypeName { get; set; }
        public bool? IsRequired { get; set; }
    }
}
