/*
 * District read and edit shapes. A district points to its city through CityCode, and the read
 * shape also carries CityName. DistrictParam adds one optional CityId filter on top of paging.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Common.Dto;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class DistrictDto : BaseLookupEntityGetDto
    {
        public int DistrictCode { get; set; }
        public int CityCode { get; set; }
        public string? CityName { get; set; }
        public string? DistrictName { get; set; }
        public string? Notes { get; set; }
    }

    public class DistrictEditDto
    {
        public int CityCode { get; set; }
        public string? DistrictName { get; set; }
        public string? Notes { get; set; }
        public bool IsActive { get; set; }
    }

    public class DistrictParam : PaginationParam
    {
        public int? CityId { get; set; }
    }
}
