/*
 * Price line read shape with item and unit names; it derives from BaseId rather than the trace
 * base used by other read shapes.
 */
using Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class PriceListDetailGetDto:BaseId
    {
        public int UnitId { get; set; }
        public string? UnitName { get; set; }
        public int ItemId { get; set; }
        public string? ItemName { get; set; }
        public int PriceListMasterId { get; set; }
        public decimal Price { get; set; }
    }
}
