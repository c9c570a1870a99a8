using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Order
{
    /// <summary>
    /// List row of an order target: the cost to reach from DateFrom to DateTo.
    /// </summary>
    public class OrderTargetDto : BaseEntityGetTrace
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public decimal Cost { get; set; }
        public string? Note { get; set; }
    }

    /// <summary>
    /// Id null creates a target, a value edits the target with that Id.
    /// </summary>
    public class OrderTargetEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public decimal Cost { get; set; }
        public string? Note { get; set; }
    }

    /// <summary>
    /// Paging filter for order targets; a null field means no filter on it.
    /// </summary>
    public class OrderTargetParam : PaginationParam
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public decimal? Cost { get; set; }
        public string? Note { get; set; }
    }
}
