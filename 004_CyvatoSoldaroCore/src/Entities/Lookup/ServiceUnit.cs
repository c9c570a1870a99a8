using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Stores;

namespace Cyvato.Soldaro.Core.Entities.Lookup
{
    /// <summary>
    /// A unit a service (item) is sold in, with how many base units it holds.
    /// </summary>
    public class ServiceUnit : BaseEntity
    {
        public int ItemId { get; set; }
        public int LargeUnitId { get; set; }
        public int ConversionFactor { get; set; }
        public decimal Price { get; set; }
        public virtual TbService Item { get; set; }
        public virtual Unit LargeUnit { get; set; }
    }
}
