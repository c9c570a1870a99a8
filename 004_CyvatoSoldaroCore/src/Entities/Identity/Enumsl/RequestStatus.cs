/*
 * The values are not in declaration order: Pending 1, Reject 3, Accept 4, Sent 5 and Activated 6,
 * and no member is 2.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum RequestStatus
    {
        Pending = 1,
        Sent=5,
        Accept =4,
        Reject = 3,
        Activated = 6
    }
}
