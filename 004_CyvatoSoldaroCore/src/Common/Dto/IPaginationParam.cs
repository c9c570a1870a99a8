/*
 * Contract for paged requests: page number and page size, plus optional filter value, filter type
 * and sort type strings.
 */
namespace Cyvato.Soldaro.Core.Common.Dto
{
    public interface IPaginationParam
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }

        public string? FilterValue { get; set; }

        public string? FilterType { get; set; }
        public string? SortType { get; set; }
    }
}
