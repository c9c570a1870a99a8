/*
 * Six promotion rules numbered 1 to 6 without gaps, so the default 0 names none of them.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum OfferType
    {
        BuyXGetYFree = 1,
        FixedAmountDiscount = 2,
        PercentageDiscount=3,
        BuyXGetDiscountOnY=4,
        MinimumPurchaseDiscount=5,
        StepwisePurchasePromotionsQuantity=6
    }
}
