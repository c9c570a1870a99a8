/*
 * Input shapes for creating or editing an offer order. One master object carries the client, visit
 * date, status, notes, terms, an order-level extra discount and a list of line objects. Each line
 * names an item and unit, with its quantities, price and its own discount.
 */
using System;
using System.Collections.Generic;
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class EditOfferOrderDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int ClientId { get; set; }
        public int? ClientLocationId { get; set; }
        /// <summary>
        /// DateTime.Now is read when the object is constructed, in server local time, so a caller
        /// that omits the field gets the construction moment.
        /// </summary>
        public DateTime ClientVisitDate { get; set; } = DateTime.Now;
        public OfferOrderStatus OfferOrderStatus { get; set; } = OfferOrderStatus.Pending;
        public string? Notes { get; set; }
        public string? Terms { get; set; }
        public decimal TotalAddDiscount { get; set; }
        public DiscountType TotalAddDiscountType { get; set; }
        public int? SalsePersonId { get; set; }
        /// <summary>
        /// Not initialized, so it stays null unless the caller supplies lines.
        /// </summary>
        public List<EditOfferOrderDetailDto> OfferOrderDetails { get; set; }
    }

    public class EditOfferOrderDetailDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int ItemId { get; set; }
        public decimal ClientQuantity { get; set; }
        public int OfferOrderMasterId { get; set; }
        public decimal ApprovedQuantity { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public DiscountType DiscountType { get; set; }
        public int UnitId { get; set; }
        public bool IsFree { get; set; }
        public decimal OriginalPrice { get; set; }
    }
}
