/*
 * Read shapes of a client, from the short look-up entry to the full record with its order history.
 * AgentDto holds the listed fields, with resolved names beside their codes. AgentGetIdDto adds the
 * edit-form details, document paths and contacts. AgentByIdDto adds the orders, each with its
 * invoices, reviews and payments. Statement lines, look-up entries and payment details are flat
 * shapes of their own, not derived from AgentDto.
 */
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// A client as listed, with the names of its city, channel, status, group and sales person.
    /// </summary>
    public class AgentDto
    {
        public int AgentCode { get; set; }
        /// <summary>
        /// null! satisfies the nullable checks for a name that is required but unset until filled.
        /// </summary>
        public string AgentName { get; set; } = null!;
        public string? Mobile { get; set; }
        public string? Email { get; set; }
        /// <summary>
        /// Unlike the other codes, CityCode is not nullable, so it reads 0 when never set.
        /// </summary>
        public int CityCode { get; set; }
        public string? CityName { get; set; }
        public int? ChannelCode { get; set; }
        public string? ChannelName { get; set; }
        public int? AgentAddStatusCode { get; set; }
        public string? AgentAddStatusName { get; set; }
        /// <summary>
        /// The enum value and its display text are kept apart; clientTypeName is not derived from
        /// ClientType here.
        /// </summary>
        public ClientType ClientType { get; set; }
        public string? clientTypeName { get; set; }
        public int? ClientGroupId { get; set; }
        public string? ClientGroupName { get; set; }
        public int? SalesPersonId { get; set; }
        public string? SalesPersonName { get; set; }
        public int? PriceListId { get; set; }
        public int? BranchId { get; set; }
        public string? Notes { get; set; }
        public string? VATNumber { get; set; }
        public string? CommercialRegistrationNumber { get; set; }
        public string? NationalAddress { get; set; }
        public string? Address { get; set; }
        /// <summary>
        /// A whole number, unlike the decimal balances below.
        /// </summary>
        public int? CreditLimit { get; set; }
        public CustomerSize? CustomerSize { get; set; }
        public DiscountType DiscountType { get; set; }
        public decimal Discount { get; set; }
        /// <summary>
        /// The four balances are plain values; none is computed from the others in this class.
        /// </summary>
        public decimal OpenBalance { get; set; }
        public decimal Dept { get; set; }
        public decimal Credit { get; set; }
        public decimal TotalBalance { get; set; }
        /// <summary>
        /// Coordinates are strings, as in AgentLocationDto, so any parsing is left to the reader.
        /// </summary>
        public string? Lng { get; set; }
        public string? Lat { get; set; }
        public bool IsActive { get; set; }
        public bool IsComplete { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Starts as an empty list, so a client with no locations yields an empty list rather than
        /// null.
        /// </summary>
        public List<AgentLocationDto> Locations { get; set; } = new();
    }

    /// <summary>
    /// A client in the edit form, with its contacts.
    /// </summary>
    public class AgentGetIdDto : AgentDto
    {
        /// <summary>
        /// Everything below adds to the inherited AgentDto fields.
        /// </summary>
        public string? AlertMessage { get; set; }
        public string? CustomerPaymentTerms { get; set; }
        public int? InvoiceDayDue { get; set; }
        /// <summary>
        /// A long, so licence numbers beyond the int range fit.
        /// </summary>
        public long? NumberMunicipalLicense { get; set; }
        public string? GraduateNumber { get; set; }
        public string? PostalCode { get; set; }
        public string? BuildingNumber { get; set; }
        public string? SubNumber { get; set; }
        public string? District { get; set; }
        public string? ExternalPhotoPath { get; set; }
        public string? CommercialRegisterPath { get; set; }
        public string? MunicipalLicensePath { get; set; }
        public string? NationalAddressProofPath { get; set; }
        public string? OwnerIdPath { get; set; }
        public string? VATCertificatePath { get; set; }
        public string? DealAgreementPath { get; set; }
        public string? LogoPath { get; set; }
        public bool IsSendInvoiceServices { get; set; }
        /// <summary>
        /// Starts empty, like Locations.
        /// </summary>
        public List<ClientContactDto> ClientContacts { get; set; } = new();
    }

    /// <summary>
    /// A client with its whole order history: each order with its invoices, reviews and payments.
    /// </summary>
    /// <summary>
    /// The client card shown beside an invoice.
    /// </summary>
    public class AgentProfileDto : AgentGetIdDto
    {
    }

    /// <summary>
    /// Adds the order history to the edit-form fields, making the client a tree three levels deep:
    /// client, orders, then each order's records.
    /// </summary>
    public class AgentByIdDto : AgentGetIdDto
    {
        public List<AgentOrderDto> TbOrders { get; set; } = new();
    }

    public class AgentOrderDto
    {
        public int OrderCode { get; set; }
        public DateTime VisitDate { get; set; }
        public string? CityName { get; set; }
        public string? ChannelName { get; set; }
        public string? Notes { get; set; }
        /// <summary>
        /// The three states are separate flags, so this class lets more than one be true at once.
        /// </summary>
        public bool IsCancel { get; set; }
        public bool IsFinish { get; set; }
        public bool IsReopen { get; set; }
        public decimal Total { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Each list starts empty, so an order without invoices, reviews or payments still has its
        /// lists.
        /// </summary>
        public List<AgentInvoiceDto> TbInvoices { get; set; } = new();
        public List<AgentOrderReviewDto> TbOrderReviews { get; set; } = new();
        public List<AgentOrderPaymentDto> TbOrderPayments { get; set; } = new();
    }

    public class AgentInvoiceDto
    {
        public int InvoiceCode { get; set; }
        /// <summary>
        /// Invoice amounts are nullable, unlike the order total, so a reader must allow a missing
        /// total, tax or net.
        /// </summary>
        public decimal? Total { get; set; }
        public decimal? Tax { get; set; }
        public decimal? Net { get; set; }
        public bool IsCancel { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class AgentOrderReviewDto
    {
        public int ReviewCode { get; set; }
        /// <summary>
        /// Q1 to Q5 hold the answers as text, one per question; the questions themselves are not
        /// here.
        /// </summary>
        public string? Q1 { get; set; }
        public string? Q2 { get; set; }
        public string? Q3 { get; set; }
        public string? Q4 { get; set; }
        public string? Q5 { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class AgentOrderPaymentDto
    {
        public int OrderPaymentCode { get; set; }
        /// <summary>
        /// Only the code; PaymentDetailDto carries the type name as well.
        /// </summary>
        public int PaymentTypeCode { get; set; }
        public decimal Value { get; set; }
        public string? AttachRecietPath { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class ClientContactDto
    {
        public int Id { get; set; }
        /// <summary>
        /// Ties the contact to its client.
        /// </summary>
        public int ClientId { get; set; }
        public string? Name { get; set; }
        public string? Title { get; set; }
        public string? Email { get; set; }
        public string? Phone { get; set; }
    }

    /// <summary>
    /// One line of the client statement: the client's balances and city.
    /// </summary>
    public class ClientStatementSummaryDto
    {
        public int AgentCode { get; set; }
        public string AgentName { get; set; } = null!;
        public string? Mobile { get; set; }
        public string? CityName { get; set; }
        public decimal OpenBalance { get; set; }
        public decimal Dept { get; set; }
        public decimal Credit { get; set; }
        public decimal TotalBalance { get; set; }
        /// <summary>
        /// Kept beside TotalBalance as a separate value; neither is computed here.
        /// </summary>
        public decimal TotalDue { get; set; }
        /// <summary>
        /// Nullable, so a client may have no last invoice date.
        /// </summary>
        public DateTime? LastInvoice { get; set; }
    }

    /// <summary>
    /// A client in a look-up list, without its locations.
    /// </summary>
    public class AgentNoLocationDto
    {
        public int AgentCode { get; set; }
        public string AgentName { get; set; } = null!;
        public string? Mobile { get; set; }
        /// <summary>
        /// Keeps the city code but not its name, unlike AgentDto.
        /// </summary>
        public int CityCode { get; set; }
    }

    /// <summary>
    /// A payment made on one of the client's orders.
    /// </summary>
    public class PaymentDetailDto
    {
        public int OrderPaymentCode { get; set; }
        /// <summary>
        /// Unlike AgentOrderPaymentDto, it names its order, so payments from several orders can sit
        /// in one flat list.
        /// </summary>
        public int OrderCode { get; set; }
        public int PaymentTypeCode { get; set; }
        public string? PaymentTypeName { get; set; }
        public decimal Value { get; set; }
        public string? AttachRecietPath { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
