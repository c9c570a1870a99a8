/*
 * Central order row: it stores AgentCode, the visit date, city and district codes, the life-cycle
 * flags with their matching date and user columns (assign, confirm, cancel, finish, reopen),
 * discounts and the money columns from SubTotal to Total. Related rows hang off it as collections
 * of invoices, invoice services, locations, payments, reviews, services, teams and workflows; the
 * child types shown carry OrderCode back to it. TeamCode also names a single team directly.
 */
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Marketing;

namespace Cyvato.Soldaro.Core.Entities.Order
{
    public partial class TbOrder
    {
        public int OrderCode { get; set; }
        public int? EvaluationFinishCode { get; set; }
        public int? PendingCode { get; set; }
        public int AgentCode { get; set; }
        public DateTime VisitDate { get; set; }
        /// <summary>
        /// Both discount types start as DiscountType.Cost, so a new order that never sets them
        /// reads as Cost rather than as the enum's default value.
        /// </summary>
        public DiscountType DiscountType { get; set; } = DiscountType.Cost;

        public DiscountType DiscountTypeAdd { get; set; } = DiscountType.Cost;

        /// <summary>
        /// Creates empty hash sets for six collections so children can be added to a new order at
        /// once; TbWorkflows gets its list from its initializer, but TbOrderServices is left null
        /// and needs its own assignment or a null check before use.
        /// </summary>
        public TbOrder()
        {
            TbInvoiceServices = new HashSet<TbInvoiceService>();
            TbInvoices = new HashSet<TbInvoice>();
            TbOrderLocations = new HashSet<TbOrderLocation>();
            TbOrderPayments = new HashSet<TbOrderPayment>();
            TbOrderReviews = new HashSet<TbOrderReview>();
            TbOrderTeams = new HashSet<TbOrderTeam>();
        }

        public int CityCode { get; set; }
        public int? DistrictCode { get; set; }
        public bool IsUrgent { get; set; }
        public bool IsAssign { get; set; }
        public int? CancelReasonCode { get; set; }
        public bool IsCancel { get; set; }
        public bool IsFinish { get; set; }
        public int? ReturnReasonCode { get; set; }
        public bool IsReopen { get; set; }
        public string? ReopenNotes { get; set; }
        public DateTime? ReopenDate { get; set; }
        public int? ReopenBy { get; set; }
        public bool IsFree { get; set; }
        public string? Notes { get; set; }
        public DateTime CreatedDate { get; set; }
        public int CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public int? UpdatedBy { get; set; }
        public int ChannelCode { get; set; }
        public DateTime? AssignDate { get; set; }
        public int? AssignBy { get; set; }
        public DateTime? CancelDate { get; set; }
        public int? CancelBy { get; set; }
        public DateTime? FinishDate { get; set; }
        public int? FinishBy { get; set; }
        public int? TeamCode { get; set; }
        public bool IsConfirmed { get; set; }
        public int? ConfirmedBy { get; set; }
        public DateTime? ConfirmedDate { get; set; }
        public int? OfferCode { get; set; }
        public string? OfferNotes { get; set; }
        public bool IsPending { get; set; }

        public Guid? CardId { get; set; }

        public decimal? CartAmount { get; set; }

        /// <summary>
        /// A nullable int with no navigation property here, unlike TbInvoice.PaymentTypeCode, which
        /// is paired with TbPaymentType.
        /// </summary>
        public int? PaymentType { get; set; }
        public bool? PaymentStatus { get; set; }
        public int AppType { get; set; }
        public decimal? DiscountAmount { get; set; }

        public decimal? DiscountAmountAdd { get; set; }

        /// <summary>
        /// SubTotal, WalletValue, CouponValue, TotalBeforVat, Vat and Total are plain stored
        /// decimals; nothing in this class derives one from the others, so whoever sets them must
        /// keep them consistent.
        /// </summary>
        public decimal SubTotal { get; set; }   
        public decimal WalletValue { get; set; }   
        public decimal CouponValue { get; set; }
        public decimal TotalBeforVat { get; set; }
        public decimal Vat { get; set; }
        public decimal Total { get; set; }

        public TeamStatus TeamStatus { get; set; }
        public string? TeamStatusNotes { get; set; }

        public virtual TbAgent AgentCodeNavigation { get; set; }
        public virtual TbCancelReason CancelReasonCodeNavigation { get; set; }
        public virtual TbChannel ChannelCodeNavigation { get; set; }
        public virtual TbCity CityCodeNavigation { get; set; }
        public virtual TbDistrict DistrictCodeNavigation { get; set; }
        public virtual TbEvaluationFinish EvaluationFinishCodeNavigation { get; set; }
        public virtual TbPending PendingCodeNavigation { get; set; }
        public virtual TbReturnReason ReturnReasonCodeNavigation { get; set; }
        public virtual ICollection<TbInvoiceService> TbInvoiceServices { get; set; }
        public virtual ICollection<TbInvoice> TbInvoices { get; set; }
        public virtual ICollection<TbOrderLocation> TbOrderLocations { get; set; }
        public virtual ICollection<TbOrderPayment> TbOrderPayments { get; set; }
        public virtual ICollection<TbOrderReview> TbOrderReviews { get; set; }
        public virtual ICollection<TbOrderService> TbOrderServices { get; set; }
        public virtual ICollection<TbOrderTeam> TbOrderTeams { get; set; }
        public virtual ICollection<TbWorkflow> TbWorkflows { get; set; } = new List<TbWorkflow>();
        /// <summary>
        /// Points at one team through TeamCode, while TbOrderTeams can hold several team rows, each
        /// with a work time.
        /// </summary>
        public virtual TbTeam TeamCodeNavigation { get; set; }
        public bool IsReview { get; set; }
    }
}
