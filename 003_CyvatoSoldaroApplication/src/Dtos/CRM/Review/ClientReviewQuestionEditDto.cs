/*
 * Editable row for one question within a client review, with every key nullable.
 */
using Cyvato.Soldaro.Core.Common;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewQuestionEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int? ReviewQuestionId { get; set; }
        public int? ClientReviewActionDoingId { get; set; }
        public int? EndStatusId { get; set; }
        /// <summary>
        /// Note starts as an empty string rather than null, while Value starts null.
        /// </summary>
        public string? Note { get; set; } = string.Empty;
        public string? Value { get; set; }
    }
}
