/*
 * Price line input setting Price for one ItemId and UnitId pair within the price list
 * PriceListMasterId.
 */
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class PriceListDetailEditDto: IBaseIdNullable
    {
        public int? Id { get; set; }
        public int UnitId { get; set; }
        public int ItemId { get; set; }
        public int PriceListMasterId { get; set; }
        public decimal Price { get; set; }
    }
}
