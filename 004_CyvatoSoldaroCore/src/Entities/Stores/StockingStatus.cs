/*
 * open is 1 and close is 2, so 0 matches neither.
 */
namespace Cyvato.Soldaro.Core.Entities.Stores
{
    public enum StockingStatus
    {
        open=1,
        close=2
    }
}
