/*
 * Names an evaluation order by Id and the cancel reason code used to remove it.
 */
namespace Cyvato.Soldaro.Application.Dtos.Evaluation
{
    public class RemoveEvaluateOrderDto
    {
        public int Id { get; set; }
        public int CancelReasonCode { get; set; }
    }
}
