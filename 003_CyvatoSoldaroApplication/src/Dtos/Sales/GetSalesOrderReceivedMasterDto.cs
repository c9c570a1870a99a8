/*
 * Read shapes for a received sales order and its item lines. The master adds display values to the
 * traced base entity: client and location names with coordinates, truck name, salesperson name,
 * and text forms of the discount type and truck status, alongside order totals. Each detail line
 * carries item and unit names, client and approved quantities, price, discount and its type text.
 */
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class GetSalesOrderReceivedMasterDto : global::Core.Common.BaseEntityGetTrace
    {
        public string ClientName { get; set; }
        public int? ClientLocationId { get; set; }
        public string ClientLocationName { get; set; }
        public DateTime DeliveryDate { get; set; }
        public string? Lng { get; set; }
        public string? Lat { get; set; }
        public int OfferOrderMasterId { get; set; }
        /// <summary>
        /// Totals are plain stored values; nothing in this shape computes TotalPriceBeforVAT, VAT
        /// or NetPrice from the detail lines.
        /// </summary>
        public decimal TotalQuantity { get; set; }
        public decimal TotalDiscount { get; set; }
        public decimal TotalAddDiscount { get; set; }
        public decimal TotalTax { get; set; }
        public DiscountType TotalAddDiscountType { get; set; }
        public string TotalAddDiscountTypeValue { get; set; }
        public decimal TotalPriceBeforVAT { get; set; }
        public decimal VAT { get; set; }
        public decimal NetPrice { get; set; }
        public string? Notes { get; set; }
        public string? Terms { get; set; }
        public int? ShippingTruckId { get; set; }
        public string? ShippingTruckName { get; set; }
        public TrunckStatus TrunckStatus { get; set; }
        public string TrunckStatusValue { get; set; }

        public string SalsePersonName {  get; set; }

        public List<GetSalesOrderReceivedDetailDto> Details { get; set; }
    }

    public class GetSalesOrderReceivedDetailDto
    {

        public int Id { get; set; }

        public DateTime ExceptedDeliveryDate { get; set; }


        public int ItemId { get; set; }

        public string ItemName { get; set; }


        public decimal ClientQuantity { get; set; }


        public decimal ApprovedQuantity { get; set; }
        
        public decimal Price { get; set; }




        public decimal Discount { get; set; }


        public DiscountType DiscountType { get; set; }
        public string DiscountTypeValue { get; set; }


        public int UnitId { get; set; }

        public string? UnitName { get; set; }

        /// <summary>
        /// IsFree defaults to false and OriginalPrice to 0, so a line never marked free stays a
        /// paid line with a zero original price.
        /// </summary>
        public bool IsFree { get; set; } = false;

        public decimal OriginalPrice { get; set; } = 0;
    }
}
