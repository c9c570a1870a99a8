/*
 * Two sort choices numbered 1 and 2; zero, the default, matches neither.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order
{
    public enum SortOrderType
    {
        recall=1,
        visitDate=2
    }
}
