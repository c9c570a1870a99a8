/*
 * One item line of an offer order with three quantities, price, discount and its type, the chosen
 * unit id and a list of units.
 */
using Cyvato.Soldaro.Core.Entities.Order;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class OfferOrderDetailListDto
    {
        public int Id { get; set; }
       
        public decimal Quantity { get; set; }
        public decimal ClientQuantity { get; set; }
        public decimal DeliveryQuantity { get; set; }

        public int ItemId { get; set; }
       
        public decimal Price { get; set; }
      
        public decimal Discount { get; set; }
      
        public DiscountType DiscountType { get; set; }
    
        public int UnitId { get; set; }
        public int OfferOrderMasterId { get; set; }
      
        /// <summary>
        /// Starts as an empty list, so it is never null unless assigned.
        /// </summary>
        public List<UnitList> Units { get; set; } = new List<UnitList>();
    }
}
