/*
 * Holds a position as double latitude and longitude.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderTrackerDto
{
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}
