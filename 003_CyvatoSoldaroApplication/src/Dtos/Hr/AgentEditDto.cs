/*
 * Input of the client create and edit form, built on AgentSalesEditDto. Its defaults apply when a
 * field is omitted: the client is active and the discount type is Precentage.
 */
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// Client create and edit form: the company data plus the client's terms and its extra
    /// locations (a location code of 0 is a new location).
    /// </summary>
    public class AgentEditDto : AgentSalesEditDto
    {
        /// <summary>
        /// Nullable here, unlike AgentDto.AgentCode, which always holds a number.
        /// </summary>
        public int? AgentCode { get; set; }
        public int? ChannelCode { get; set; }
        public int? AgentAddStatusCode { get; set; }
        public string? Notes { get; set; }
        public bool IsActive { get; set; } = true;
        public ClientType ClientType { get; set; }
        public int? BranchId { get; set; }
        public int? SalesPersonId { get; set; }
        public int? PriceListId { get; set; }
        public int? CreditLimit { get; set; }
        public string? AlertMessage { get; set; }
        public string? Address { get; set; }
        public string? CustomerPaymentTerms { get; set; }
        public int? InvoiceDayDue { get; set; }
        /// <summary>
        /// Sent as a plain value; 0 when omitted.
        /// </summary>
        public decimal OpenBalance { get; set; }
        public DiscountType DiscountType { get; set; } = DiscountType.Precentage;
        public decimal Discount { get; set; }
        public long? NumberMunicipalLicense { get; set; }
        public bool IsSendInvoiceServices { get; set; }
        /// <summary>
        /// The two location lists hold different element types and both start empty, so an omitted
        /// list arrives empty rather than null.
        /// </summary>
        public List<AgentLocationEditDto> AgentLocations { get; set; } = new();
        public List<LocationEditDto> TbAgentLocations { get; set; } = new();
    }
}
