/*
 * Declares invoice creation from an offer order id and editing an invoice by its id against an
 * offer order id.
 */
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Sales;

namespace Cyvato.Soldaro.Application.IManager
{
    public interface IInvoiceManager
    {
        Task<GeneralResponse> Register(int offerOrderId);
        Task<GeneralResponse> Edit(int id, int offerOrderId);
    }
}
