/*
 * Defines a fiscal position with its branches as a read row, an edit input and a paged filter.
 * BranchTaxesDto is shared with the tax types.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class FiscalPositionDto : BaseEntityGetTrace
    {
        public string Name { get; set; }
        public int Sequence { get; set; }
        public string ApiId { get; set; }
        /// <summary>
        /// Not initialized, so it stays null until set, while the edit input starts with an empty
        /// list.
        /// </summary>
        public List<BranchTaxesDto> BranchPositions { get; set; }
    }

    public class EditFiscalPositionDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public int Sequence { get; set; }
        public string ApiId { get; set; }
        public List<BranchTaxesDto> BranchPositions { get; set; } = new();
    }

    public class FiscalPositionParam : PaginationParam
    {
        public int? Id { get; set; }
        public string? Name { get; set; }
        public string? ApiId { get; set; }
        public int? Sequence { get; set; }
    }
}
