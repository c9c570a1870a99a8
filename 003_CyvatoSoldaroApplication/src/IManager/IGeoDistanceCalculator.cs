/*
 * Declares the kilometre distance between two coordinates given as strings, plus a Try variant
 * that reports failure through its bool result.
 */
namespace Cyvato.Soldaro.Application.IManager
{
    public interface IGeoDistanceCalculator
    {
        double CalculateDistanceInKm(string lat1, string lon1, string lat2, string lon2);
        bool TryCalculateDistance(string lat1, string lon1, string lat2, string lon2, out double distance);
    }
}
