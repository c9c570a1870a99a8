namespace Cyvato.Soldaro.Application.Dtos.Order;

/// <summary>
/// Books one team into one work time slot for an order.
/// </summary>
public class OrderTeamEditDto
{
    public int OrderTeamCode { get; set; }
    public int OrderCode { get; set; }
    public int TeamCode { get; set; }
    public int WorkTimeCode { get; set; }
}
