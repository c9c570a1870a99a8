/*
 * Paging filter for approval settings. ApprovalTransactionTypeId is a non-nullable int, so an
 * unset value arrives as 0 rather than null.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Stores;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class ApprovalSettingParam: PaginationParam
    {
        public string ApprovalTransactionTypeNameEn { get; set; }
        public string ApprovalTransactionTypeNameAr { get; set; }
        public string StatusName { get; set; }
        public int ApprovalTransactionTypeId { get; set; }
    }
}
