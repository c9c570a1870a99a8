/*
 * Records one service priced on an order, keyed by OrderCode and ServiceCode, with navigation
 * references to the TbOrder and TbService rows behind them; TbOrder gathers these in
 * TbInvoiceServices.
 */
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Core.Entities.Invoice
{
    public class TbInvoiceService
    {
        public int InvoiceServiceCode { get; set; }
        public int OrderCode { get; set; }
        public int ServiceCode { get; set; }
        public decimal Price { get; set; }
        public string? Notes { get; set; }

        public virtual TbOrder OrderCodeNavigation { get; set; }
        public virtual TbService ServiceCodeNavigation { get; set; }
    }
}
