/*
 * Groups the AvailableTimeDto slots under one time entry. The list starts empty.
 */
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class TimesDto
{
    public int Id { get; set; }
    public string DiaplayName { get; set; } = "";
    public List<AvailableTimeDto> AvailableTimes { get; set; } = new();
}
