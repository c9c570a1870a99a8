using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Core.Entities.Lookup
{
    /// <summary>
    /// A unit a service (item) is sold in, with how many base units it holds.
    /// </summary>
    public class ServiceUnit : BaseEntity
    {
        public int ServiceId { get; set; }
        public int UnitId { get; set; }
        public int ConversionFactor { get; set; }
        public virtual TbService Service { get; set; }
    }
}
