/*
 * Two-valued status numbered from 1; an unset zero value names no member.
 */
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public enum ReviewStatus
    {
        review=1,
        notReview=2,
    }
}
