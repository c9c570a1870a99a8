/*
 * Draft is the default 0. The other steps are spaced by tens, with 5, 25 and 32 in between, and
 * Return stands apart at 100.
 */
namespace Cyvato.Soldaro.Core.Entities.Sales
{

    public enum SalesRequestStatus
    {
        Draft = 0,
        ChangeQuantity=5,
        Pending = 10,
        UnderReview = 20,
        Approved = 25,
        StoreDeliveryOrder = 30,
        RepareOrder = 32,
        Cancel = 40,
        Assign = 50,
        Finished = 60,
        Return = 100
    }
}
