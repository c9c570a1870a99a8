/*
 * Request kinds numbered 1 to 4, so the default 0 matches none.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum RequestType
    {
        OpenCustomerAccount = 1,
        CustomerLimitRequest = 2,
        ProductSalesRequest = 3,
        SalesRequest = 4
    }
}
