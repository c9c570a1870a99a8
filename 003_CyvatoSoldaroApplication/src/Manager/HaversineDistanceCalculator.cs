/*
 * Computes the great-circle distance in kilometres between two points given as latitude/longitude
 * strings in degrees, using the haversine formula on a sphere. Both public methods share the same
 * parsing step. One throws ArgumentException when any coordinate fails to parse; the other reports
 * failure through its return value.
 */
using Cyvato.Soldaro.Application.IManager;
using System.Globalization;

namespace Cyvato.Soldaro.Application.Manager
{
    public class HaversineDistanceCalculator : IGeoDistanceCalculator
    {
        private static readonly IFormatProvider _invariantCulture = CultureInfo.InvariantCulture;
        private const double EarthRadiusInKm = 6371;

        public double CalculateDistanceInKm(string lat1, string lon1, string lat2, string lon2)
        {
            if (!TryParseCoordinate(lat1, out double parsedLat1) ||
                !TryParseCoordinate(lon1, out double parsedLon1) ||
                !TryParseCoordinate(lat2, out double parsedLat2) ||
                !TryParseCoordinate(lon2, out double parsedLon2))
            {
                throw new ArgumentException("إحداثيات غير صالحة");
            }

            return CalculateHaversineDistance(parsedLat1, parsedLon1, parsedLat2, parsedLon2);
        }

        /// <summary>
        /// نسخة آمنة تُعيد false إذا فشل التحويل بدل رمي استثناء
        /// </summary>
        public bool TryCalculateDistance(string lat1, string lon1, string lat2, string lon2, out double distance)
        {
            // Set before parsing so that a failed call leaves distance at double.MaxValue rather
            // than unassigned.
            distance = double.MaxValue;

            if (!TryParseCoordinate(lat1, out double parsedLat1) ||
                !TryParseCoordinate(lon1, out double parsedLon1) ||
                !TryParseCoordinate(lat2, out double parsedLat2) ||
                !TryParseCoordinate(lon2, out double parsedLon2))
            {
                return false;
            }

            distance = CalculateHaversineDistance(parsedLat1, parsedLon1, parsedLat2, parsedLon2);
            return true;
        }

        private static double CalculateHaversineDistance(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = DegreesToRadians(lat2 - lat1);
            double dLon = DegreesToRadians(lon2 - lon1);

            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(DegreesToRadians(lat1)) * Math.Cos(DegreesToRadians(lat2)) *
                       Math.Sin(dLon / 2) * Math.Sin(dLon / 2);

            // Worked example: two points one degree of latitude apart on the same meridian give
            // dLat ≈ 0.017453 rad, a ≈ 7.615e-5 and c ≈ 0.017453, so the result is about 111.19
            // km.
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));

            return EarthRadiusInKm * c;
        }

        private static bool TryParseCoordinate(string coord, out double result)
        {
            // Only a leading sign and a decimal point are allowed, and the invariant culture makes
            // '.' the separator. "-33.5" parses, while " 12", "1,5", "1e3" and null all fail.
            return double.TryParse(
                coord,
                NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                _invariantCulture,
                out result);
        }

        private static double DegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
