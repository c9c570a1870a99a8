/*
 * Creates and updates invoice rows from offer orders. Each call loads the offer order and copies
 * its amounts into an InvoiceMaster, computing the VAT share from the pre-VAT total. It then
 * stamps audit fields with the current user, IP and clock time, and saves through the unit of
 * work. A missing record is reported as a failed GeneralResponse with a localized message instead
 * of an exception.
 */
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Interfaces.Common;

namespace Cyvato.Soldaro.Application.Manager
{
    public class InvoiceManager : IInvoiceManager
    {
        private readonly ICommonUOW _commonUOW;
        private readonly IStringLocalizerCustom _localizer;
        private readonly ICurrentUser _accssor;
        private readonly IClockService _iClockService;

        public InvoiceManager(ICommonUOW commonUOW, IStringLocalizerCustom localizer, ICurrentUser accssor, IClockService iClockService)
        {
            _commonUOW = commonUOW;
            _localizer = localizer;
            _accssor = accssor;
            _iClockService = iClockService;
        }
        public async Task<GeneralResponse> Register(int offerOrderId)
        {
            var offerOrder = await _commonUOW.OfferOrderMasterRepo.GetByIdAsync(offerOrderId);
            if (offerOrder == null)
            {
                return new GeneralResponse
                {
                    Message = _localizer["OfferOrderNotFound"],
                    Success = false
                };
            }
            // VAT is treated as a percentage: TotalPriceBeforVAT 200 and VAT 15 give Tax 30 and
            // Total 230. Net is copied from NetPrice rather than derived from these values.
            var newRow = new InvoiceMaster
            {
                OfferOrderId = offerOrderId,
                Total = offerOrder.TotalPriceBeforVAT + ((offerOrder.TotalPriceBeforVAT * offerOrder.VAT) / 100),
                Tax = (offerOrder.TotalPriceBeforVAT * offerOrder.VAT) / 100,
                Net = offerOrder.NetPrice,
                TotalDiscount = offerOrder.TotalDiscount,
            };
            // Audit fields are filled before Add so they are written in the same SaveAllAsync
            // call.
            LogRowRegister(newRow);
            _commonUOW.InvoiceMasterRepo.Add(newRow);
            await _commonUOW.SaveAllAsync();
            return new GeneralResponse
            {
                Message = _localizer["InvoiceCreatedSuccessfully"],
                Success = true
            };

        }
        /// <summary>
        /// Both records must exist. The invoice is checked first, so a missing invoice is reported
        /// even if the offer order is also missing.
        /// </summary>
        public async Task<GeneralResponse> Edit(int id, int offerOrderId)
        {
            var invoice = await _commonUOW.InvoiceMasterRepo.GetByIdAsync(id);
            if (invoice == null)
            {
                return new GeneralResponse
                {
                    Message = _localizer["InvoiceNotFound"],
                    Success = false
                };
            }
            var offerOrder = await _commonUOW.OfferOrderMasterRepo.GetByIdAsync(offerOrderId);
            if (offerOrder == null)
            {
                return new GeneralResponse
                {
                    Message = _localizer["OfferOrderNotFound"],
                    Success = false
                };
            }
            // Amounts are recomputed the same way as in Register. PaidAmount and Status are not
            // touched, so a change in Net does not update the invoice's status here.
            invoice.OfferOrderId = offerOrderId;
            invoice.Total = offerOrder.TotalPriceBeforVAT + ((offerOrder.TotalPriceBeforVAT * offerOrder.VAT) / 100);
            invoice.Tax = (offerOrder.TotalPriceBeforVAT * offerOrder.VAT) / 100;
            invoice.Net = offerOrder.NetPrice;
            invoice.TotalDiscount = offerOrder.TotalDiscount;

            LogRowEdit(invoice);
            _commonUOW.InvoiceMasterRepo.Update(invoice);
            await _commonUOW.SaveAllAsync();
            return new GeneralResponse
            {
                Message = _localizer["InvoiceUpdatedSuccessfully"],
                Success = true
            };  
        }
        /// <summary>
        /// Chained assignments give a new row identical creation and last-edit values for IP, time
        /// and user.
        /// </summary>
        private void LogRowRegister(InvoiceMaster entity)
        {
            entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _accssor.RemoteIpAddress;
            entity.LastModificationTime = entity.CreationTime = _iClockService.Now;
            entity.CreatorId = entity.LastModifierId = _accssor.Id;
        }
        /// <summary>
        /// Only the last-edit fields change, leaving the creator, creation time and creating IP as
        /// first stored.
        /// </summary>
        private void LogRowEdit(InvoiceMaster entity)
        {
            entity.IPDeviceLastEdit = _accssor.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _accssor.Id;
        }
    }
}
