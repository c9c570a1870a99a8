/*
 * Price list header input with a name, an active flag, an optional client group or client, and a
 * discount.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class PriceListMasterEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }

        public string? Notes { get; set; }
        public int? ClientGroupId { get; set; }
        public int? ClientId { get; set; }

        /// <summary>
        /// Discount is a raw decimal paired with the DiscountType enum; this class holds no range
        /// check on it.
        /// </summary>
        public DiscountType DiscountType { get; set; }
        public decimal Discount { get; set; }
    }
}
