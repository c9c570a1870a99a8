/*
 * Input for editing a received sales order: a master row with delivery date, offer order link,
 * order-level discount type, optional notes, terms, truck and client location, plus its item
 * detail rows. Both master and detail carry nullable ids through IBaseIdNullable.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class EditSalesOrderReceivedMasterDto : IBaseIdNullable
    {
        public int? Id { get; set; }

        public DateTime DeliveryDate { get; set; }

        public int OfferOrderMasterId { get; set; }

        

        public DiscountType TotalAddDiscountType { get; set; }
        public string? Notes { get; set; }
        public string? Terms { get; set; }

        public int? ShippingTruckId { get; set; }

        public int? ClientLocationId { get; set; }

        /// <summary>
        /// Defaults to WaitTrunk when the incoming payload leaves the property out.
        /// </summary>
        public TrunckStatus TrunckStatus { get; set; } = TrunckStatus.WaitTrunk;

        public List<EditSalesOrderReceivedDetailDto> Details { get; set; }

    }

    public class EditSalesOrderReceivedDetailDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int ItemId { get; set; }
        /// <summary>
        /// Each line has three quantities: client, approved and plain Quantity; none is derived
        /// from another here.
        /// </summary>
        public decimal ClientQuantity { get; set; }
        public decimal ApprovedQuantity { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public DiscountType DiscountType { get; set; }
        public int UnitId { get; set; }
    }
}
