/*
 * Read shapes for offer orders. OfferOrderDto carries a master record with client, location, visit
 * dates, truck and delivery state, totals, tax, status and a list of OfferOrderDetailDto lines.
 * RelatedOfferOrderDetailDto wraps one master, and CountOrderOfferDto holds integer counters.
 * Several enum fields are paired with a string beside them (TrunckStatusName,
 * TotalAddDiscountTypeValue, OfferOrderStatusValue, DiscountTypeValue), so a client receives both
 * the raw enum value and a text form. The coordinates Lng and Lat are strings, not numbers.
 */
using System;
using System.Collections.Generic;
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;


namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class OfferOrderDto : BaseEntityGetTrace
    {
        public int ClientId { get; set; }
        public string? ClientName { get; set; }
        public int? ClientLocationId { get; set; }
        public string? ClientLocationName { get; set; }
        public DateTime ClientVisitDate { get; set; }
        /// <summary>
        /// Nullable, unlike ClientVisitDate, so an order can be returned without an actual visit
        /// date.
        /// </summary>
        public DateTime? AcutalVisitDate { get; set; }
        public TrunckStatus TrunckStatus { get; set; }
        public string? TrunckStatusName { get; set; }
        public decimal TotalQuantity { get; set; }
        public decimal TotalQuantityDelivery { get; set; }
        public decimal TotalDiscount { get; set; }
        public decimal TotalAddDiscount { get; set; }
        public DiscountType TotalAddDiscountType { get; set; }
        public string? TotalAddDiscountTypeValue { get; set; }
        public decimal TotalPriceBeforVAT { get; set; }
        public decimal VAT { get; set; }
        public decimal NetPrice { get; set; }
        public string Notes { get; set; }
        public OfferOrderStatus OfferOrderStatus { get; set; }
        public string? OfferOrderStatusValue { get; set; }

        public int? ShippingTruckId {  get; set; }
        public string? ShippingTruckName { get; set; }
        public string? DriverName { get; set; }
        public string? StoreName { get; set; }
        public string? CancelReasonName { get; set; }

        public decimal TotalTax { get; set; }
        /// <summary>
        /// Not initialized, so it is null unless the mapper or caller fills it.
        /// </summary>
        public List<OfferOrderDetailDto> OfferOrderDetails { get; set; }
        public string? Terms { get; set; }
        public string? SalsePersonName { get; set; }
        public string? ChangeQuantityMessage { get; set; }
        public string? Lng { get; set; }
        public string? Lat { get; set; }
    }

    public class OfferOrderDetailDto
    {
        public int Id { get; set; }
        public int ItemId { get; set; }
        public string? ItemName { get; set; }
        public decimal ClientQuantity { get; set; }
        public decimal ApprovedQuantity { get; set; }
        public decimal DeliveryQuantity { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public DiscountType DiscountType { get; set; }

        public string? DiscountTypeValue { get; set; }

        public int UnitId { get; set; }

        public string? UnitName { get; set; }

        public int SalesOrderReceivedMasterId { get; set; }

        /// <summary>
        /// The explicit false matches the bool default, so a line is free only when something sets
        /// it to true.
        /// </summary>
        public bool IsFree { get; set; } = false;

        public decimal OriginalPrice { get; set; }
    }

    public class RelatedOfferOrderDetailDto
    {
        public OfferOrderDto OfferOrderMaster { get; set; }
    }

    /// <summary>
    /// Order counts of the current salesperson by status and by delivery type.
    /// </summary>
    public class CountOrderOfferDto
    {
        public int Total { get; set; }
        public int AllProcessing { get; set; }
        public int AllApproval { get; set; }
        public int AllRejected { get; set; }
        public int AlaCrate { get; set; }
        public int ParkSales { get; set; }
    }
}
