/*
 * Unpaid is 0, the default, and no member has the value 1.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum InvoiceStatus
    {
        Unpaid=0,
        PartiallyPaid =2,
        Paid=3,
    }
}
