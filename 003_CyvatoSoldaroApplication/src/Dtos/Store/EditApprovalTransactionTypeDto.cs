/*
 * Input for creating or editing an approval transaction type. It carries a nullable Id plus the
 * names, active flag and RequestType found in ApprovalTransactionTypeDto.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class EditApprovalTransactionTypeDto: IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public bool IsActive { get; set; }
        public RequestType Type { get; set; }
    }
}
