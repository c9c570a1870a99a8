/*
 * Identifies an order and a team for tracking.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderTrackerParam
{
    public int OrderId { get; set; }
    public int TeamId { get; set; }

}
