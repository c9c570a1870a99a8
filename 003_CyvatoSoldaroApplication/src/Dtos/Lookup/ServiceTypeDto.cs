/*
 * Read and edit shapes of a service type. Unlike most lookup edit shapes, the edit shape carries
 * ServiceTypeCode itself, as a non-nullable int that is 0 when omitted.
 */
using Cyvato.Soldaro.Core.Common.Dto;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class ServiceTypeDto : BaseLookupEntityGetDto
    {
        public int ServiceTypeCode { get; set; }
        public string? ServiceTypeName { get; set; }
        public string? Notes { get; set; }
    }

    public class ServiceTypeEditDto
    {
        public int ServiceTypeCode { get; set; }
        public string? ServiceTypeName { get; set; }
        public string? Notes { get; set; }
        public bool IsActive { get; set; }
    }
}
