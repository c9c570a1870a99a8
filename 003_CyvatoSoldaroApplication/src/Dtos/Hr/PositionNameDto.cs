/*
 * Defines the shared position titles, in English and Arabic with an active flag, as a read row, an
 * edit input and a paged filter.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class PositionNameDto : BaseEntityGetTrace
    {
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditPositionNameDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        public bool IsActive { get; set; }
    }

    public class PositionNameParam : PaginationParam
    {
        public string? NameEn { get; set; }
        public string? NameAr { get; set; }
        /// <summary>
        /// Nullable so the filter can leave the flag out; the edit input's plain bool binds false
        /// when omitted.
        /// </summary>
        public bool? IsActive { get; set; }
    }
}
