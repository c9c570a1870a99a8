/*
 * Gives an order's coordinates, kept as nullable strings.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderLocationDto
{
    public int OrderCode { get; set; }

    public string? Latitude { get; set; }

    public string? Longitude { get; set; }
}
