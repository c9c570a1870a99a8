using Cyvato.Soldaro.Core.Common.Dto;

namespace Application.Common.Pagination
{
    /// <summary>
    /// Paging, filter and sort input of the list routes; the first page is 1.
    /// </summary>
    public class PaginationParam : IPaginationParam
    {
        public int PageNumber { get; set; } = 1;
        public int PageSize { get; set; } = 10;
        public string? FilterValue { get; set; }
        public string? FilterType { get; set; }
        public string? SortType { get; set; }
    }
}
