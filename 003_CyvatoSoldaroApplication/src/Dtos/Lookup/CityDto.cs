/*
 * Read and edit shapes of a city: Lat and Lng as nullable decimals, a Radius, an ApiId and the
 * RegionId above it. Every edit field except IsActive is nullable, so a city can bind with no
 * coordinates or region at all.
 */
using Cyvato.Soldaro.Core.Common.Dto;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class CityDto : BaseLookupEntityGetDto
    {
        public int CityCode { get; set; }
        public string? CityName { get; set; }
        public string? Notes { get; set; }
        public decimal? Lat { get; set; }
        public decimal? Lng { get; set; }
        public int? ApiId { get; set; }
        public decimal? Radius { get; set; }
        public int? RegionId { get; set; }
    }

    public class CityEditDto
    {
        public string? CityName { get; set; }
        public string? Notes { get; set; }
        public decimal? Lat { get; set; }
        public decimal? Lng { get; set; }
        public int? ApiId { get; set; }
        public decimal? Radius { get; set; }
        public int? RegionId { get; set; }
        public bool IsActive { get; set; }
    }
}
