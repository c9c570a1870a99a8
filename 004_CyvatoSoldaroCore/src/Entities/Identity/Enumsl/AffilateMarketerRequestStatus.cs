/*
 * Review outcome of a request, starting with UnderReview at 1, so 0 matches none.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum AffilateMarketerRequestStatus
    {
        UnderReview=1,
        Accept=2,
        Reject=3  
    }
}
