/*
 * Plan states spaced by tens from Draft at 10, so 0 matches none.
 */
namespace Cyvato.Soldaro.Core.Entities.Sales
{
    public enum PlanStatus
    {
        Draft = 10,
        Approved =20,
        Cancelled = 30
    }
}
