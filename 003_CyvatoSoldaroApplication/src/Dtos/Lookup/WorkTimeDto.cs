/*
 * Shapes a work time lookup entry in two ways. WorkTimeDto extends the shared lookup read base and
 * adds its code, while WorkTimeEditDto carries the editable fields and IsActive with no key at
 * all.
 */
using Cyvato.Soldaro.Core.Common.Dto;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class WorkTimeDto : BaseLookupEntityGetDto
    {
        public int WorkTimeCode { get; set; }
        public string WorkTime { get; set; }
        public string? Notes { get; set; }
        public int? SortBy { get; set; }
        public string? WorkTime24 { get; set; }
    }

    public class WorkTimeEditDto
    {
        public string WorkTime { get; set; }
        public string? Notes { get; set; }
        public int? SortBy { get; set; }
        public string? WorkTime24 { get; set; }
        public bool IsActive { get; set; }
    }
}
