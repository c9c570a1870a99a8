/*
 * Links a team, order and time slot with a free flag and the service name and price, keeping the
 * price as a string.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderTeam
{
    public int TeamId { get; set; }
    public int OrderId { get; set; }
    public bool IsFree { get; set; }
    public int TimeId { get; set; }
    public string ServiceName { get; set; }
    public string ServicePrice { get; set; }
}
