/*
 * Describes shipping trucks for reading, editing and paged searching. The read shape gives the
 * driver's name beside the driver id. The edit shape sends only the driver id and adds the list of
 * cities the truck serves.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class ShippingTruckDto : BaseEntityGetTrace
    {
        public string Name { get; set; }
        public string? TruckNumber { get; set; }
        public bool IsActive { get; set; }
        public int TruckDriverId { get; set; }
        public string? TruckDriverName { get; set; }
    }

    /// <summary>
    /// Cities are the cities the truck serves; orders are offered only to trucks serving the city
    /// of their delivery location.
    /// </summary>
    public class EditShippingTruckDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string? TruckNumber { get; set; }
        public bool IsActive { get; set; }
        public int TruckDriverId { get; set; }
        /// <summary>
        /// Nullable and without an initialiser, so an edit may send no city list at all. Each entry
        /// carries only a city id.
        /// </summary>
        public List<ShippingTruckCityDto>? Cities { get; set; }
    }

    public class ShippingTruckCityDto
    {
        public int CityId { get; set; }
    }

    public class ShippingTruckParam : PaginationParam
    {
        public string? Name { get; set; }
        public string? TruckNumber { get; set; }
        public string? TruckDriverName { get; set; }
        public bool? IsActive { get; set; }
    }
}
