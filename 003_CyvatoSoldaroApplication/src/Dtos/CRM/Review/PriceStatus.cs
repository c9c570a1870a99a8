/*
 * Two-valued enum starting at 1, so zero, the default, matches no member.
 */
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public enum PriceStatus
    {
        match=1,
        notMatch=2
    }
}
