/*
 * Region read, edit and filter shapes. Unlike the code-based lookups, RegionEditDto carries its
 * own nullable Id through IBaseIdNullable, and both shapes hold NameAr and NameEn. RegionParam has
 * nullable filters on either name and on IsActive.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class RegionDto : BaseEntityGetTrace
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public bool IsActive { get; set; }
        public int? ApiId { get; set; }
    }

    public class RegionEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public bool IsActive { get; set; }
        public int? ApiId { get; set; }
    }

    public class RegionParam : PaginationParam
    {
        public string? NameAr { get; set; }
        public string? NameEn { get; set; }
        public bool? IsActive { get; set; }
    }
}
