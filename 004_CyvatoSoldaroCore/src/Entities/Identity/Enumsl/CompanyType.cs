/*
 * Company kinds numbered 1 to 3, so the default 0 matches none.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum CompanyType
    {
        Shipping = 1,
        ShippingStorage = 2,
        Storage = 3
    }
}
