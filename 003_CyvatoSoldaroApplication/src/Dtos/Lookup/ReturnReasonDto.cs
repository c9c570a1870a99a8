/*
 * Read and edit shapes for a return reason. The edit shape holds no code, so it never names the
 * record it changes, and both its text fields may be null.
 */
using Cyvato.Soldaro.Core.Common.Dto;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class ReturnReasonDto : BaseLookupEntityGetDto
    {
        public int ReturnReasonCode { get; set; }
        public string? ReturnReasonName { get; set; }
        public string? Notes { get; set; }
    }

    public class ReturnReasonEditDto
    {
        public string? ReturnReasonName { get; set; }
        public string? Notes { get; set; }
        public bool IsActive { get; set; }
    }
}
