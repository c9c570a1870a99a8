/*
 * Gives an order total per work time. WorkTimeDailyDto adds an int Status and is the row type
 * nested in TeamWithWorkTimesDto.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order;

public class WorkTimeDto
{
    public string? WorkTime { get; set; }
    public decimal TotalOrder { get; set; }
}
public class WorkTimeDailyDto
{
    public string? WorkTime { get; set; }
    public decimal TotalOrder { get; set; }
    public int Status { get; set; }
}
