/*
 * One flat row of a sales order report, mixing order-level fields such as delivery date, client,
 * price list, region, truck and totals with item-level fields such as item, SKU, unit, quantity,
 * price and discount, plus print date and user.
 */
using System;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class SaleOrderReportDto
    {
        public DateTime? DeliveryDate { get; set; }
        public string ClientName { get; set; }
        public int? PriceListId { get; set; }

        public int? ItemId { get; set; }

        public string PriceListName { get; set; }
        public string ClientLocation { get; set; }
        public string SalsePerson { get; set; }
        public string  Region { get; set; }
        public int? OdooId { get; set; }
        public string ClientGroup { get; set; }
        public decimal? TotalQuantity { get; set; }
        public string ShippingTruckName { get; set; }
        public string ItemName { get; set; }
        public decimal? Price { get; set; }
        public decimal? MainPrice { get; set; }
        public decimal? Discount { get; set; }
        public decimal? Net { get; set; }
        public decimal? VAT { get; set; }
        public decimal? TotalDiscount { get; set; }
        public decimal? TotalPriceBeforVAT { get; set; }
        public decimal? TotalPriceBeforeDiscount { get; set; }
        public decimal? Total { get; set; }
        public string? SKU { get; set; }
        public string UnitName { get; set; }
        public decimal? Quantity { get; set; }
        public DateTime? CreationDate { get; set; }
        public DateTime? PrintDate { get; set; }
        /// <summary>
        /// PrintUser is a non-nullable int while PrintDate is nullable, so a row with no print date
        /// still carries a user id, 0 by default.
        /// </summary>
        public int PrintUser { get; set; }
        public int Id { get; set; }
        public bool IsFree { get; set; } = false;
        public string? Notes { get; set; }
        public string PrecentageDiscount { get; set; } = "";
        public bool IsPrecentage { get; set; } = false;
    }
}
