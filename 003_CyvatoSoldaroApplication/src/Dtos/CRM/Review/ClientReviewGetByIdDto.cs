/*
 * Full view of one review fetched by key, deriving from BaseId.
 */
using Core.Common;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewGetByIdDto : BaseId
    {
        public int? OrderId { get; set; }
        public int ClientId { get; set; }
        public int ClientReviewFinalResultId { get; set; }
        /// <summary>
        /// Answers appear twice: as a list that starts empty and as an int-keyed dictionary that
        /// stays null until assigned.
        /// </summary>
        public List<ClientReviewAnswerGetDto> ClientReviewAnswersDto { get; set; } = new();
        public Dictionary<int,string>? ClientReviewAnswers { get; set; }
        public string? Notes { get; set; }
    }
}
