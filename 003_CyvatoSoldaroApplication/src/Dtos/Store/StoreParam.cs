/*
 * Paging filter for stores, with Arabic and English names and two nullable flags that can be left
 * unset.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class StoreParam: PaginationParam
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsMain { get; set; }
    }
}
