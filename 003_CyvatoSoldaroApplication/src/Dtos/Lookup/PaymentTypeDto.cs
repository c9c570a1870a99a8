/*
 * Read and edit shapes of a payment type. Unlike most lookups here, PaymentTypeName is a
 * non-nullable string, and the edit shape carries no code.
 */
using Cyvato.Soldaro.Core.Common.Dto;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class PaymentTypeDto : BaseLookupEntityGetDto
    {
        public int PaymentTypeCode { get; set; }
        public string PaymentTypeName { get; set; }
        public string? Notes { get; set; }
    }

    public class PaymentTypeEditDto
    {
        public string PaymentTypeName { get; set; }
        public string? Notes { get; set; }
        public bool IsActive { get; set; }
    }
}
