using System;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    /// <summary>
    /// Input for assigning a shipping truck to an order on a given visit date.
    /// </summary>
    public class UpdateTruckDto
    {
        public int Id { get; set; }
        public DateTime acutalVisitDate { get; set; }

        public int ShippingTruckId { get; set; }
    }
    /// <summary>
    /// Truck row for a picker; isSelected marks the truck already chosen and orderCount the orders
    /// on it.
    /// </summary>
    public class TruckDto
    {
        /// <summary>
        /// The lower-case property names are part of the serialized contract, so renaming them
        /// changes the JSON a client reads.
        /// </summary>
        public int id { get; set; }
        public string name { get; set; }

        public string truckNumber { get; set; }

        public bool isSelected { get; set; }

        public int orderCount { get; set; }
    }

    /// <summary>
    /// One page of orders to plan trucks for, with the truck statuses to pick from.
    /// </summary>
    public class TrucksResponseDto
    {
        public int PageCount { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public List<OfferOrderDto> Trucks { get; set; }
        public List<EnumDto> Statuses { get; set; }
    }
}
