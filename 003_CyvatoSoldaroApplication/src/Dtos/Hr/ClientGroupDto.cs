/*
 * Defines a client group as a read row, an edit input and a paged filter, each carrying Arabic and
 * English names.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class ClientGroupDto : BaseEntityGetTrace
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        /// <summary>
        /// Nullable, so a group may carry no default client limit.
        /// </summary>
        public int? ClientLimitDefault { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditClientGroupDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public int? ClientLimitDefault { get; set; }
        public bool IsActive { get; set; }
    }

    public class ClientGroupParam : PaginationParam
    {
        public string? NameAr { get; set; }
        public string? NameEn { get; set; }
        /// <summary>
        /// Nullable here, unlike the plain bool on EditClientGroupDto, which binds false when
        /// omitted.
        /// </summary>
        public bool? IsActive { get; set; }
    }
}
