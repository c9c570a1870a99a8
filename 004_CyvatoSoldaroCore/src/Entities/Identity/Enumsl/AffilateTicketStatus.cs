/*
 * Ticket states numbered 1 to 3, from UnderReview through Close.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum AffilateTicketStatus
    {
        UnderReview = 1,
        Open = 2,
        Close = 3
    }
}
