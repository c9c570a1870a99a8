/*
 * Customer categories numbered 1 to 3, with Other as the last value.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum CustomerClassification
    {
        Discounts = 1,
        Wholesale = 2,
        Other = 3
    }
}
