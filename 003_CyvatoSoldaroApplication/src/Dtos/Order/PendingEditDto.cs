/*
 * Edits a pending request's name, city and mobile. ChannelSymbol starts as an empty string.
 */
using System.ComponentModel.DataAnnotations;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class PendingEditDto
{
    public string Name { get; set; }
    public int CityCode { get; set; }
    public string Mobile { get; set; }
    public string ChannelSymbol { get; set; } = string.Empty;
}
