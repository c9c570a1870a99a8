/*
 * Numbers image kinds by the record they belong to. The values run from 1 to 23 without gaps, so
 * the default 0 names no member.
 */
namespace Cyvato.Soldaro.Core.Dtos.Helper
{
    public enum ImageType
    {
        service = 1,
        Banner = 2,
        ExpensesOrder = 3,
        ServiceCategory = 4,
        OrderPayment = 5,
        EvaluationFinish = 6,
        Invoice = 7,
        TicketSupport = 8,
        StoreItem = 9,
        InvoicePayment = 10,
        SalesInvoice = 11,
        ClientCollection = 12,
        CustomerRequestProfile = 13,
        CustomerRequestDocuments = 14,
        ProductOffer = 15,
        SalesRequest = 16,
        InvoiceReport = 17,
        ClientCollectionReport = 18,
        Visitcategory = 19,
        VisitDetail = 20,
        Agent = 21,
        SupplierDocument = 22,
        /// <summary>
        /// SalesOrder holds the highest value, 23, and casting a larger integer gives an unnamed
        /// value.
        /// </summary>
        SalesOrder = 23
    }
}
