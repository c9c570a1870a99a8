/*
 * One answer value for a review question; ClientReviewId is nullable, so it may be absent.
 */
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewAnswerEditDto
    {
        public int ReviewQuestionId { get; set; }
        public  int? ClientReviewId { get; set; }
        public string Value { get; set; } = null!;
    }
}
