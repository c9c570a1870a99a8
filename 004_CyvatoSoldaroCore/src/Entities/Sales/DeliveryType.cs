namespace Cyvato.Soldaro.Core.Entities.Sales
{
    /// <summary>
    /// How an offer order is sold: à la carte or as park sales. The default 0 is neither.
    /// </summary>
    public enum DeliveryType
    {
        AlaCrate = 1,
        ParkSales = 2
    }
}
