/*
 * Paging request for store item unit lists, with optional filter fields.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class StoreItemUnitParam : PaginationParam
    {
        public int? StoreItemId { get; set; }
        public int? LargeUnitId { get; set; }
        public int? SmallUnitId { get; set; }
        /// <summary>
        /// Filter reads only the six name fields, each as a substring match; the id and factor
        /// fields are not used there.
        /// </summary>
        public string? LargeUnitNameEn { get; set; }
        public string? LargeUnitNameAr { get; set; }
        public string? SmallUnitNameEn { get; set; }
        public string? SmallUnitNameAr { get; set; }
        public string? StoreItemINameEn { get; set; }
        public string? StoreItemINameAr { get; set; }
        public int? ConversionFactor { get; set; } = 1;
    }
}
