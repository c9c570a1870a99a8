/*
 * Read model for one store item unit, flattening the item and its large and small units into ids
 * and English and Arabic names.
 */
namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class StoreItemUnitDto
    {
        public int Id { get; set; }
        public int StoreItemId { get; set; }
        public string StoreItemNameEn { get; set; }
        public string StoreItemNameAr { get; set; }
        public int LargeUnitId { get; set; }
        public string LargeUnitNameEn { get; set; }
        public string LargeUnitNameAr { get; set; }
        public int SmallUnitId { get; set; }
        public string SmallUnitNameEn { get; set; }
        public string SmallUnitNameAr { get; set; }
        /// <summary>
        /// Starts at 1 unless mapping sets it.
        /// </summary>
        public int ConversionFactor { get; set; } = 1;
    }
}
