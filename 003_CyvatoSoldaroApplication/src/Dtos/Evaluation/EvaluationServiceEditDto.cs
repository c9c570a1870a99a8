/*
 * Service line input without its own or its parent's code, holding only service, price and notes.
 */
namespace Cyvato.Soldaro.Application.Dtos.Evaluation
{
    public class EvaluationServiceEditDto
    {

        public int ServiceCode { get; set; }
        public decimal Price { get; set; }
        public string? Notes { get; set; }
    }
}
