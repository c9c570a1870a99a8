using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Order;

/// <summary>
/// Pages through one client's invoices; the creation date range applies when both ends are given.
/// </summary>
public class InvoiceParam : PaginationParam
{
    public int AgentCode { get; set; }
    public DateTime? CreatedDateFrom { get; set; }
    public DateTime? CreatedDateTo { get; set; }
}
