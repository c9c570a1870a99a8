using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Invoice
{
    /// <summary>
    /// Filter of the invoice list; a null or zero member applies no filter.
    /// </summary>
    public class InvoiceMainParam : PaginationParam
    {
        public int? InvoiceCode { get; set; }
        public int? OrderCode { get; set; }
        public int? PaymentTypeCode { get; set; }
        public string? PaymentTypeName { get; set; }
        public decimal? Total { get; set; }
        public decimal? Tax { get; set; }
        public decimal? Net { get; set; }
        public DateTime? CreatedDateFrom { get; set; }
        public DateTime? CreatedDateTo { get; set; }
    }

    /// <summary>
    /// Finished orders whose invoice lines differ from their services, by visit date.
    /// </summary>
    public class InvoiceCheckParam : PaginationParam
    {
        public DateTime? CreatedDateFrom { get; set; }
        public DateTime? CreatedDateTo { get; set; }
    }

    /// <summary>
    /// Filter of the order payments.
    /// </summary>
    public class OrderPaymentParam : PaginationParam
    {
        public int? OrderCode { get; set; }
        public int? AgentCode { get; set; }
        public string? AgentName { get; set; }
        public string? AgentMobile { get; set; }
        public int? PaymentTypeCode { get; set; }
        public string? PaymentTypeName { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool? IsCancel { get; set; }
    }

    /// <summary>
    /// Filter of the services that teams added to orders.
    /// </summary>
    public class TeamServicesParam : PaginationParam
    {
        public int? TeamCode { get; set; }
        public int? ServiceCode { get; set; }
        public int? EmployeeCode { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
