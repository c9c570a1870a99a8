/*
 * Sizes run from Large at 1 down to Small at 3, so 0 matches none.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum CustomerSize
    {
        Large = 1,
        Medium = 2,
        Small = 3
    }
}
