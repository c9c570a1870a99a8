/*
 * Defines a tax as a read row, an edit input and a paged filter, each with a TaxType and an ApiId.
 * BranchTaxesDto lists the branches a tax covers and is also used by fiscal positions.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class TaxesIDDto : BaseEntityGetTrace
    {
        public string Name { get; set; }
        public TaxType Type { get; set; }
        public bool IsActive { get; set; }
        public string LabelOnInvoices { get; set; }
        public string ApiId { get; set; }
        /// <summary>
        /// Left null until set; EditTaxesIDDto starts its list empty, so adding branches to it
        /// needs no null check.
        /// </summary>
        public List<BranchTaxesDto> BranchTaxes { get; set; }
    }

    public class EditTaxesIDDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public TaxType Type { get; set; }
        public bool IsActive { get; set; }
        public string LabelOnInvoices { get; set; }
        public string ApiId { get; set; }
        public List<BranchTaxesDto> BranchTaxes { get; set; } = new();
    }

    /// <summary>
    /// A branch a tax or a fiscal position applies to.
    /// </summary>
    public class BranchTaxesDto
    {
        public int BranchId { get; set; }
        /// <summary>
        /// An optional name kept beside BranchId; an edit input may send only the id.
        /// </summary>
        public string? BranchName { get; set; }
    }

    public class TaxesIDParam : PaginationParam
    {
        public int? Id { get; set; }
        public string? Name { get; set; }
        public string? ApiId { get; set; }
        public string? LabelOnInvoices { get; set; }
        public TaxType? Type { get; set; }
        public bool? IsActive { get; set; }
    }
}
