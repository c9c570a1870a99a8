/*
 * Numbers message kinds from 1 to 17 without gaps, so the default 0 names none of them.
 */
namespace Cyvato.Soldaro.Core.Entities.BasicData
{
    public enum MessageType
    {
        /// <summary>
        /// The two discount invoice variants sit at 1 and 2, apart from the plain Invoice at 8.
        /// </summary>
        InvoiceWithDiscount = 1,
        InvoiceWithoutDiscount = 2,
        Recall = 3,
        Review = 4,
        Visit = 5,
        AddOrder = 6,
        InvoiceVIP = 7,
        Invoice = 8,
        CampaignAGent = 9,
        CallCounter = 10,
        NewOrder = 11,
        SalesOrder = 12,
        ClientCollection = 13,
        ClientCollectionReminder = 14,
        VisitReminder = 15,
        InvitationRepresentativePlaceOrder = 16,
        NOVAC = 17
    }
}
