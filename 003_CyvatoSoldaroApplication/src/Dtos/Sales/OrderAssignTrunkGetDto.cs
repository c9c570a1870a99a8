/*
 * Shapes for assigning trucks to orders: a traced order header with client, location, coordinates,
 * mobile, driver, delivery date, total quantity, notes, truck id, name and number and truck
 * status; its item lines with unit and quantity; and a request setting only a truck status on a
 * BaseId entity.
 */
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class OrderAssignTrunkGetDto : global::Core.Common.BaseEntityGetTrace
    {
        public string ClientName { get; set; }
        public int? ClientLocationId { get; set; }
        public string ClientLocationName { get; set; }

        public string? Mobile{ get; set; }

        public string? DriverName { get; set; }
        public DateTime DeliveryDate { get; set; }
        public string? Lng { get; set; }
        public string? Lat { get; set; }
        public int OfferOrderMasterId { get; set; }
        public decimal TotalQuantity { get; set; }
        public string? Notes { get; set; }
        public int? ShippingTruckId { get; set; }
        public string? ShippingTruckName { get; set; }
        public string? ShippingTruckNumber { get; set; }
        public TrunckStatus TrunckStatus { get; set; }
        /// <summary>
        /// Named TrunckStatusName here, where the sales order read shape uses TrunckStatusValue for
        /// the same kind of text.
        /// </summary>
        public string TrunckStatusName { get; set; }

        public List<OrderAssignTrunkDetailDto> Details { get; set; }
    }

    public class OrderAssignTrunkDetailDto: global::Core.Common.BaseId
    {
        public int ItemId { get; set; }
        public string? ItemName { get; set; }
        public string? UnitName { get; set; }
        public decimal Quantity { get; set; }
    }

    public class ChangeTrunckStatusDto : global::Core.Common.BaseId
    {
        public TrunckStatus TrunckStatus { get; set; }
    }
}
