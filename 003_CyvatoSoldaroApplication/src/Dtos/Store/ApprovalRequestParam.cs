/*
 * Filter input for listing approval requests, built on PaginationParam. The nullable Ids and enums
 * can be left unset. IsHistory is a plain bool that defaults to false.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Stores;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class ApprovalRequestParam : PaginationParam
    {
        public int? PositionId { get; set; }
        public string? PositionNameAr { get; set; }
        public string? PositionNameEn { get; set; }
        public int? ApprovalTransactionTypeId { get; set; }
        public string ApprovalTransactionTypeNameEn { get; set; }
        public string ApprovalTransactionTypeNameAr { get; set; }
        public string? Details { get; set; }
        public ApprovalStatus? Status { get; set; }
        public RequestType? Type { get; set; }
        /// <summary>
        /// CreatorId and MasterId are both nullable ints, so a caller may set neither, one or both.
        /// </summary>
        public int? CreatorId { get; set; }
        public int? MasterId { get; set; }
        public bool IsHistory { get; set; }
    }
}
