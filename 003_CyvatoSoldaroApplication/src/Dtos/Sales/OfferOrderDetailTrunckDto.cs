/*
 * Order item line linked to a received sales order master by SalesOrderReceivedMasterId, with item
 * and unit names, four quantities, price, discount with its type and type name, selectable units
 * and a free-item flag.
 */
using Cyvato.Soldaro.Core.Entities.Order;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class OfferOrderDetailTrunckDto
    {
        public int Id { get; set; }

        public string ItemName { get; set; }

        public decimal ApprovedQuantity { get; set; }
        public decimal ClientQuantity { get; set; }
        public decimal DeliveryQuantity { get; set; }
        public decimal Quantity { get; set; }

        public int ItemId { get; set; }

        public decimal Price { get; set; }

        public decimal Discount { get; set; }

        public DiscountType DiscountType { get; set; }

        public int UnitId { get; set; }

        public string UnitName { get; set; }

        public string? DiscountTypeName { get; set; }
        
        public int SalesOrderReceivedMasterId { get; set; }
        public List<UnitList> Units { get; set; } = new List<UnitList>();

        /// <summary>
        /// New instances are paid lines with OriginalPrice 0 and an empty Units list until filled.
        /// </summary>
        public bool IsFree { get; set; } = false;

        public decimal OriginalPrice { get; set; } = 0;
    }
}
