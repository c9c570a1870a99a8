/*
 * Read shape for an approval transaction type. It holds Arabic and English names, an active flag,
 * and a RequestType with an optional text form in TypeValue.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class ApprovalTransactionTypeDto: BaseEntityGetTrace
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public bool IsActive { get; set; }
        public RequestType Type { get; set; }
        public string? TypeValue { get; set; }

    }
}
