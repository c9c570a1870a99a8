/*
 * Defines the paged filter for client review lists plus two small payloads: ReviewQuestionDto for
 * a question's action, end status and note, and ClientReviewActionMisMatch for an ActionMismatch
 * text keyed by a nullable Id.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Crm;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ReviewParam : PaginationParam
    {
        /// <summary>
        /// Dates come in from/to pairs, one for the record date and one for the visit date; either
        /// end may be left null.
        /// </summary>
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public DateTime? VisitDateFrom { get; set; }
        public DateTime? VisitDateTo { get; set; }
        public int? Type { get; set; }
        public int? StartStatusId { get; set; }
        public int? EndStatusId { get; set; }
        public int? OrderId { get; set; }
        public int? QuestionId { get; set; }
        public int? ClientId { get; set; }
        public int? TeamId { get; set; }
        /// <summary>
        /// PriceStatus and ReviewStatus are enums from the CRM entities namespace, nullable so they
        /// can be omitted.
        /// </summary>
        public PriceStatus? PriceStatus { get; set; }
        public ReviewStatus? ReviewStatus { get; set; }
        public string? ClientName { get; set; }
        public string? Mobile { get; set; }
        public decimal? ClientPrice { get; set; }
        public decimal? OrderPrice { get; set; }
        public bool? IsReview { get; set; }
        /// <summary>
        /// Unlike the other fields, this defaults to true rather than to null or false.
        /// </summary>
        public bool GetQuestions { get; set; } = true;
    }
    public class ReviewQuestionDto
    {
        /// <summary>
        /// Id here is a required int, not nullable as in the edit forms.
        /// </summary>
        public int Id { get; set; }
        public int? ClientReviewActionDoingId { get; set; }
        public int? EndStatusId { get; set; }
        public string? Note { get; set; }
    }
    public class ClientReviewActionMisMatch:IBaseIdNullable
    {
        public int? Id { get; set; }
        public string ActionMismatch { get; set; } = null!;
    }
}
