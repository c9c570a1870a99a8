namespace Cyvato.Soldaro.Core.Entities.Sales
{
    /// <summary>
    /// Spaced by tens, with 5, 25 and 32 in between. Draft is the 0 default. The numbers match
    /// SalesRequestStatus.
    /// </summary>
    public enum OfferOrderStatus
    {
        Draft=0,
        ChangeQuantity=5,
        Pending = 10,
        UnderReview = 20,
        Approved = 25,
        StoreDeliveryOrder = 30,
        RepareOrder=32,
        Cancel = 40,
        Assign = 50,
        Finished = 60,
        Return = 100
    }
}
