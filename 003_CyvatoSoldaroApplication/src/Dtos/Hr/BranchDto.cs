/*
 * Defines a branch three ways: a read row built on BaseEntityGetTrace, an edit input whose
 * nullable Id satisfies IBaseIdNullable, and a paged filter whose members are all nullable.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class BranchDto : BaseEntityGetTrace
    {
        public string Name { get; set; }
        public string ApiId { get; set; }
    }

    public class EditBranchDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string ApiId { get; set; }
    }

    public class BranchParam : PaginationParam
    {
        public int? Id { get; set; }
        public string? Name { get; set; }
        public string? ApiId { get; set; }
    }
}
