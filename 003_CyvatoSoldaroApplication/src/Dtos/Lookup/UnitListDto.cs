namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    /// <summary>
    /// A unit an item can be sold in, with its conversion factor and price.
    /// </summary>
    public class UnitListDto
    {
        public int id { get; set; }
        public string name { get; set; }
        public int conversionFactor { get; set; }
        public decimal price { get; set; }
        public decimal priceOld { get; set; }
    }
}
