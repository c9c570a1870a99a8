/*
 * Names the order to cancel and the code of the cancel reason.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order;

public class CancelOrderDto
{
    public int OrderId { get; set; }
    public int CancelReasonCode { get; set; }
}
