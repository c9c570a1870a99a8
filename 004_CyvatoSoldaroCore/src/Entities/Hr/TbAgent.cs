/*
 * Maps a client record, called an agent here, that derives from BaseLookupEntity and carries no
 * Table attribute, unlike most entities in this folder. It holds contact and address details, file
 * paths for documents, discount and pricing settings, and credit and balance figures. It also
 * links to a city, channel, add status, client group, branch, sales person and price list. Child
 * collections cover invoices, carts, tokens, evaluations, orders, locations, pendings and
 * contacts.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Core.Entities.Hr
{
    public class TbAgent : BaseLookupEntity
    {
        /// <summary>
        /// A new agent defaults to percentage discounts and is marked complete. EF Core overwrites
        /// these defaults with the stored values when it loads a row.
        /// </summary>
        public DiscountType DiscountType { get; set; } = DiscountType.Precentage;
        public bool IsComplete { get; set; } = true;

        public int AgentCode { get; set; }

        /// <summary>
        /// The null! initializer silences the compiler's nullable warning. The name stays null
        /// until it is assigned, so callers must set it before saving.
        /// </summary>
        public string AgentName { get; set; } = null!;

        public string? AgentCompanyName { get; set; }

        public string? Mobile { get; set; }

        public string? Email { get; set; }

        /// <summary>
        /// This is a plain int, unlike the nullable ChannelCode and AgentAddStatusCode, so a city
        /// code value is always present; it is zero if never set.
        /// </summary>
        public int CityCode { get; set; }

        public int? ChannelCode { get; set; }

        public int? AgentAddStatusCode { get; set; }

        public string? Notes { get; set; }

        public bool IsAgentCare { get; set; } = false;

        public decimal WalletBalance { get; set; } = 0;

        public string? GenderName { get; set; }

        public int? Age { get; set; }

        public bool IsDisabled { get; set; }

        public int? ClientGroupId { get; set; }

        public string? NationalAddress { get; set; }

        public string? VATNumber { get; set; }

        public int? CreditLimit { get; set; }

        public string? AlertMessage { get; set; }

        public string? Address { get; set; }

        public string? Tag { get; set; }

        public string? CustomerPaymentTerms { get; set; }
        /// <summary>
        /// An optional link to the employee who handles this agent. A null id means no sales person
        /// is assigned.
        /// </summary>
        public int? SalesPersonId { get; set; }
        public virtual TbEmployee? SalesPerson { get; set; }
        public ClientType ClientType { get; set; }
        public string? CommercialRegistrationNumber { get; set; }
        public string? GraduateNumber { get; set; }
        public string? PostalCode { get; set; }
        public string? ExternalPhotoPath { get; set; }
        public string? CommercialRegisterPath { get; set; }
        public string? MunicipalLicensePath { get; set; }
        public string? NationalAddressProofPath { get; set; }
        public string? OwnerIdPath { get; set; }
        public string? VATCertificatePath { get; set; }
        public string? DealAgreementPath { get; set; }
        public string? BuildingNumber { get; set; }
        public string? SubNumber { get; set; }
        public string? District { get; set; }
        public string? LogoPath { get; set; }
        public CustomerSize? CustomerSize { get; set; }
        /// <summary>
        /// An optional price list. When set, its PriceListMaster supplies the per-item prices and a
        /// list-wide discount.
        /// </summary>
        public int? PriceListId { get; set; }
        public virtual PriceListMaster? PriceList { get; set; }
        public int? OdooId { get; set; }
        public bool OdooSync { get; set; }
        public bool IsSendInvoiceServices { get; set; }
        /// <summary>
        /// The coordinates are stored as strings, so any distance or map calculation must first
        /// parse them and handle null or malformed text.
        /// </summary>
        public string? Lng { get; set; }
        public string? Lat { get; set; }



        public DateTime? LastInvoice { get; set; }
        public int? InvoiceDayDue { get; set; }
        /// <summary>
        /// Dept, OpenBalance, Credit, TotalBalance, TotalDue and Discount all start at zero. The
        /// class does not derive any of them from the others.
        /// </summary>
        public decimal Dept { get; set; } = 0;
        public decimal OpenBalance { get; set; } = 0;
        public decimal Credit { get; set; } = 0;
        public decimal TotalBalance { get; set; } = 0;
        public decimal TotalDue { get; set; } = 0;
        public decimal Discount { get; set; } = 0;
        public long? NumberMunicipalLicense { get; set; } = null;
        public decimal? PaidCreditLimit { get; set; }
        public int? PaymentMethodId { get; set; }

        public virtual TbAgentAddStatus AgentAddStatusCodeNavigation { get; set; }
        public virtual ClientGroup ClientGroup { get; set; }

        public virtual TbChannel ChannelCodeNavigation { get; set; }

        public virtual TbCity CityCodeNavigation { get; set; }


        /// <summary>
        /// Each collection starts as an empty List, so code can add children to a new agent without
        /// a null check.
        /// </summary>
        public virtual ICollection<InvoiceMaster> InvoiceMasters { get; set; } = new List<InvoiceMaster>();

        public virtual ICollection<TbAgentCare> TbAgentCares { get; set; } = new List<TbAgentCare>();

        public virtual ICollection<TbAgentCart> TbAgentCarts { get; set; } = new List<TbAgentCart>();

        public virtual ICollection<TbAgentToken> TbAgentTokens { get; set; } = new List<TbAgentToken>();

        public virtual ICollection<TbEvaluation> TbEvaluations { get; set; } = new List<TbEvaluation>();

        public virtual ICollection<TbOrder> TbOrders { get; set; } = new List<TbOrder>();

        public virtual ICollection<TbAgentLocation> TbAgentLocations { get; set; } = new List<TbAgentLocation>();
        public virtual ICollection<TbPending> TbPendings { get; set; } = new List<TbPending>();
        /// <summary>
        /// An optional branch. Because BranchId is nullable, the Branch navigation can be null even
        /// after loading.
        /// </summary>
        public virtual int? BranchId { get; set; }
        public virtual Branch Branch { get; set; }
        public virtual ICollection<ClientContact> ClientContacts { get; set; } = new List<ClientContact>();

    }
}
