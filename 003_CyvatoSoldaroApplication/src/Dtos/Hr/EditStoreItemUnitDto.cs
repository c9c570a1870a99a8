/*
 * Input for creating or editing a store item unit; ConversionFactor is 1 when not set.
 */
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class EditStoreItemUnitDto : BaseIdNullable
    {
        public int StoreItemId { get; set; }
        public int LargeUnitId { get; set; }
        public int SmallUnitId { get; set; }
        public int ConversionFactor { get; set; } = 1;
    }
}
