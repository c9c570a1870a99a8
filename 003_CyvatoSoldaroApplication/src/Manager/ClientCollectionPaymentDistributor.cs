/*
 * Applies a client's collected payment to that client's invoices, oldest first. Each open balance
 * is filled before moving to the next invoice, and each invoice that gets money has its status set
 * from its new paid amount. Invoices are changed in memory and saved with one repository call at
 * the end.
 */
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Microsoft.Extensions.Localization;
using System.Linq;

namespace Cyvato.Soldaro.Application.Manager
{
    public class ClientCollectionPaymentDistributor : IClientCollectionPaymentDistributor
    {

        private readonly ICommonUOW _commonUOW;
        public ClientCollectionPaymentDistributor(ICommonUOW commonUOW)
        {
            _commonUOW = commonUOW;
        }
        public void DistributeAmountAsync(ClientCollection collection)
        {
            // This is the amount still to allocate. Any part left after the last open invoice is
            // not stored by this method.
            decimal remainingAmount = collection.Cost;
            var invoices = _commonUOW.InvoiceMasterRepo.GetAll().Where(x => x.ClientId == collection.ClientId)
                .OrderBy(x => x.CreationTime)
                .ToList();

            foreach (var invoice in invoices)
            {
                if (remainingAmount <= 0)
                    break;

                var invoiceRemaining = invoice.Net - invoice.PaidAmount;
                if (invoiceRemaining <= 0)
                    continue;

                // Pays the smaller of the invoice balance and the remaining amount. With Cost 150,
                // a Net 100/Paid 0 invoice takes 100 and becomes Paid. A Net 100/Paid 20 invoice
                // then takes 50 and becomes PartiallyPaid at 70.
                var payAmount = Math.Min(invoiceRemaining, remainingAmount);
                invoice.PaidAmount += payAmount;
                remainingAmount -= payAmount;

                if (invoice.PaidAmount == 0)
                    invoice.Status = InvoiceStatus.Unpaid;
                else if (invoice.PaidAmount < invoice.Net)
                    invoice.Status = InvoiceStatus.PartiallyPaid;
                else
                    invoice.Status = InvoiceStatus.Paid;
            }


            _commonUOW.InvoiceMasterRepo.SaveAll(false);

        }
    }
}
