/*
 * Price list header as returned, with trace fields, display names beside ClientGroupId and
 * ClientId, and the DiscountType and Discount pair.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class PriceListMasterGetDto:BaseEntityGetTrace
    {
        public string Name { get; set; }
        public bool IsActive { get; set; }

        public string? Notes { get; set; }
        public int? ClientGroupId { get; set; }
        public string? ClientGroupName { get; set; }
        public int? ClientId { get; set; }
        public string? ClientName { get; set; }

        public DiscountType DiscountType { get; set; }
        public decimal Discount { get; set; }
    }
}
