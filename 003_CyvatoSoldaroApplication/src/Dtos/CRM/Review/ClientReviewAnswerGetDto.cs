/*
 * Read form of one question answer; unlike the edit form, ClientReviewId is a required int and a
 * Note is included.
 */
using Core.Common;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewAnswerGetDto
    {
        public int ClientReviewId { get; set; }
        public string? Note { get; set; }
        public int ReviewQuestionId { get; set; }
        public string Value { get; set; }
    }
}
