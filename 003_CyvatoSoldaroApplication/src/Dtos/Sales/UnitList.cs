/*
 * A unit choice; ConversionFactor defaults to 1 when not set.
 */
namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class UnitList
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public int ConversionFactor { get; set; } = 1;
    }
}
