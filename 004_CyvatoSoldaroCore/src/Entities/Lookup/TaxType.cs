/*
 * A single tax kind, Sales, at 10, so the default 0 matches nothing.
 */
namespace Cyvato.Soldaro.Core.Entities.Lookup
{

    public enum TaxType
    {
        Sales = 10
    }
}
