/*
 * Invoice contract covering save, lookups by order code or invoice code, four paginated listings
 * each with its own param type, and sending by code.
 */
using Cyvato.Soldaro.Application.Dtos.Invoice;
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Application.IBusiness
{
    public interface IInvoiceBL
    {
        Task<GeneralResponse> SaveInvoiceAsync(InvoiceEditDto invoiceDto);
        /// <summary>
        /// Returns GeneralResponse directly, without a Task, and is keyed by order code.
        /// </summary>
        GeneralResponse GetOrderServiceAndPaymentAsync(int orderCode);
        Task<GeneralResponse> GetInvoiceAsync(int orderCode);
        Task<GeneralResponse> GetInvoiceByInvoiceCodeAsync(int invoiceCode);
        Task<GeneralResponsePagination> Get(InvoiceMainParam paginationParam);
        Task<GeneralResponsePagination> GetOrderPayments(OrderPaymentParam paginationParam);
        Task<GeneralResponsePagination> GetCheckInvoice(InvoiceCheckParam paginationParam);
        Task<GeneralResponsePagination> GetTeamServices(TeamServicesParam param);
        /// <summary>
        /// first defaults to true, so a call with only a code passes true.
        /// </summary>
        Task<GeneralResponse> SendInvoice(int code, bool first = true);
    }
}
