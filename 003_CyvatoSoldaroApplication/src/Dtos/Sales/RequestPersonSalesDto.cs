using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Sales;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    /// <summary>
    /// A salesperson's request for a client, such as a higher credit limit of Cost.
    /// </summary>
    public class RequestPersonSalesGetDto : BaseEntityGetTrace
    {
        public int ClientId { get; set; }
        public string? ClientName { get; set; }
        public decimal Cost { get; set; }
        public string? Notes { get; set; }
        public string? Response { get; set; }
        public RequestPersonType RequestPersonType { get; set; }
        public RequestPersonStatus RequestPersonStatus { get; set; }
    }

    /// <summary>
    /// ApprovalDetails is the text passed on to the approval request raised for it.
    /// </summary>
    public class RequestPersonSalesEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int ClientId { get; set; }
        public decimal Cost { get; set; }
        public string? Notes { get; set; }
        public RequestPersonType RequestPersonType { get; set; } = RequestPersonType.IncreaseCreditLimit;
        public string? ApprovalDetails { get; set; }
    }

    public class RequestPersonSalesParam : PaginationParam
    {
        public int? ClientId { get; set; }
        public int? SalesPersonId { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public RequestPersonType? RequestPersonType { get; set; }
        public string? ClientName { get; set; }
        public RequestPersonStatus? RequestPersonStatus { get; set; }
    }

    /// <summary>
    /// The answer to a request; on acceptance Cost becomes the client's credit limit.
    /// </summary>
    public class UpdateLimitDto
    {
        public int Id { get; set; }
        public RequestPersonStatus RequestPersonStatus { get; set; }
        public int Cost { get; set; }
    }
}
