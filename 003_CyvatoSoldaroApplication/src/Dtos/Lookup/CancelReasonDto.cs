/*
 * Read and edit shapes for a cancel reason. The edit shape holds no code, so it never names the
 * record it changes, and both its text fields may be null.
 */
using Cyvato.Soldaro.Core.Common.Dto;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class CancelReasonDto : BaseLookupEntityGetDto
    {
        public int CancelReasonCode { get; set; }
        public string? CancelReasonName { get; set; }
        public string? Notes { get; set; }
    }

    public class CancelReasonEditDto
    {
        public string? CancelReasonName { get; set; }
        public string? Notes { get; set; }
        public bool IsActive { get; set; }
    }
}
