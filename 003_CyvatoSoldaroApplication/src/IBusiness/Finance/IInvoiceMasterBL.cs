/*
 * Invoice master contract layering attachment, payment and order-finishing calls on the shared
 * entity operations. Attachments are read by invoice master id or by order id and removed by an
 * image path string, payments are added, edited and soft-deleted by id, and PrintOrderReceived
 * returns raw bytes.
 */
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Finance
{
    public interface IInvoiceMasterBL : IEntitiesBusinessCommon<InvoiceMaster, InvoiceMasterGetDto, EditInvoiceMasterDto, InvoiceMasterParam>
    {
        GeneralResponse GetById(int id);
        Task<GeneralResponse> GetInvoiceAttachments(int invoiceMasterId);
        Task<GeneralResponse> GetInvoiceAttachmentsByOrder(int orderId);
        Task<GeneralResponse> AddPaymentToInvoice(EditInvoicePaymentDto paymentDto);
        Task<GeneralResponse> EditPayment(EditInvoicePaymentDto paymentDto);
        Task<GeneralResponse> DeletePaymentSoftById(int id);
        Task<GeneralResponse> FinishOrder(int orderId);
        Task<GeneralResponse> GetAgentProfileAsync(int id);
        /// <summary>
        /// Overloads FinishOrder(int); the call resolves by argument type, an id or an attachment
        /// DTO.
        /// </summary>
        Task<GeneralResponse> FinishOrder(EditInvoiceAttachmentDto attachment);
        Task<GeneralResponse> RemoveAttachmentAsync(string imagePath);
        Task<byte[]> PrintOrderReceived(int id);
    }
}
