/*
 * Declares WhatsApp message operations keyed by an order code, by a single mobile, or by a list of
 * mobiles plus an id and a WhatsappType, each returning a GeneralResponse; GenerateAndSaveReport
 * and EncryptMessage are the only members that yield strings, and EncryptMessage is the only
 * synchronous one.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Integration.Dto.WhatsApp;

namespace Cyvato.Soldaro.Application.IManager
{
    public interface IWhatsAppManager
    {
        Task<GeneralResponse> CallCounterSendMessageAsync(int orderCode);
        Task<GeneralResponse> NewOrderSendMessageAsync(int orderCode);
        Task<GeneralResponse> InvoiceSendMessageAsync(int orderCode);
        /// <summary>
        /// Overload keyed by a mobile string rather than the int order code.
        /// </summary>
        Task<GeneralResponse> NewOrderSendMessageAsync(string mobile);
        Task<GeneralResponse> SalesOrderMessageAsync(List<string> mobile, int id, WhatsappType type);
        Task<GeneralResponse> SendInvoicePdfToDriverAndManagerAsync(List<string> mobiles, int orderId, WhatsappType type);
        Task<GeneralResponse> SendClientCollectionPdfToSalesPersonAndManagerAsync(List<string> mobiles, int id, WhatsappType type);
        Task<GeneralResponse> TestMessageAsync(string mobile);
        Task<string> GenerateAndSaveReport(int id);
        string EncryptMessage(string text);
    }
}
