/*
 * Carries a client review for editing, with its answers nested as ClientReviewAnswerEditDto items.
 */
using Cyvato.Soldaro.Core.Common;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewEditDto: IBaseIdNullable
    {
        public int? Id { get; set; }
        public bool IsCalc { get; set; }
        public int? OrderId { get; set; }
        public int ClientId { get; set; }
        public decimal? ClientPrice { get; set; }
        public int? ClientReviewFinalResultId { get; set; }
        public string? Notes { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add answers without a null check.
        /// </summary>
        public List<ClientReviewAnswerEditDto> ClientReviewAnswers { get; set; } = new();
    }
}
