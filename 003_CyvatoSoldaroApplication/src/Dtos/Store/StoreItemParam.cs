/*
 * Paging filter for store items. The numeric filters and the store and group fields are nullable,
 * so they can be left unset, while NameAr and NameEn are plain strings.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class StoreItemParam: PaginationParam
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public int? MinimumQuantity { get; set; }
        public int? Quantity { get; set; }
        public int? StoreId { get; set; }
        public string? StoreNameAr { get; set; }
        public string? StoreNameEn { get; set; }
        public int? ItemGroupId { get; set; }
        public string? ItemGroupNameAr { get; set; }
        public string? ItemGroupNameEn { get; set; }
    }
}
