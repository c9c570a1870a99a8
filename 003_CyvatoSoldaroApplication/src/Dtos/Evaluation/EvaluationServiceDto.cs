/*
 * One priced service line of an evaluation, linked by EvaluationCode and ServiceCode, with
 * optional notes.
 */
namespace Cyvato.Soldaro.Application.Dtos.Evaluation
{
    public class EvaluationServiceDto
    {
        public int EvaluationServiceCode { get; set; }
        public int EvaluationCode { get; set; }
        public int ServiceCode { get; set; }
        public decimal Price { get; set; }
        public string? Notes { get; set; }
    }
}
