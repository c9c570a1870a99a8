/*
 * Two roles, X at 1 and Y at 2, with no member at 0.
 */
namespace Cyvato.Soldaro.Core.Entities.Marketing
{
    public enum OfferServiceType
    {
        X = 1,
        Y = 2,
    }
}
