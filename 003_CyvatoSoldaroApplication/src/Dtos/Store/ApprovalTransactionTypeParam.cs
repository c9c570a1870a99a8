/*
 * Paging filter for transaction types. IsActive and Type are nullable, so they can be left unset,
 * while the name strings are plain.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class ApprovalTransactionTypeParam: PaginationParam
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public bool? IsActive { get; set; }
        public RequestType? Type { get; set; }
    }
}
