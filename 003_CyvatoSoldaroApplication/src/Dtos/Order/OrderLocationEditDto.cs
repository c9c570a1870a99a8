/*
 * Describes one order location in an edit. OrderLocationCode, AgentLocationId and CityId are
 * nullable, and the coordinates are strings.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderLocationEditDto
{
    public int? OrderLocationCode { get; set; }
    public int OrderCode { get; set; }
    public int? AgentLocationId { get; set; }
    public int? CityId { get; set; }
    public string? Lat { get; set; }
    public string? Name { get; set; }
    public string? Address { get; set; }
    public string? Lng { get; set; }
}
