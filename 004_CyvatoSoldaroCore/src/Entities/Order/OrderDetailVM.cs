/*
 * Flattened read model of one order: it repeats TbOrder's scalar columns and adds display text
 * taken from related rows, such as district, city, agent, channel, user names, reason names, team
 * names and payment type. Several of these, like Services, WorkTimes and TotalTaxNet, are single
 * strings rather than collections or numbers. It has no navigation properties, so everything it
 * shows must be filled in when it is built.
 */
namespace Cyvato.Soldaro.Core.Entities.Order
{
    public class OrderDetailVM
    {
        public int OrderCode { get; set; }
        public int? EvaluationFinishCode { get; set; }
        public int? PendingCode { get; set; }
        public int AgentCode { get; set; }
        public DateTime VisitDate { get; set; }
        public DiscountType DiscountType { get; set; } // نسبة أو مبلغ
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
        /// <summary>
        /// TbOrder's DiscountTypeAdd has no counterpart here, so code reading this model sees only
        /// the main DiscountType next to both discount amounts.
        /// </summary>
        public decimal? DiscountAmount { get; set; }
        public int? OfferCode { get; set; }
        public string? OfferNotes { get; set; }
        /// <summary>
        /// Declared without ?, unlike most display names below, even though DistrictCode above may
        /// be null.
        /// </summary>
        public string DistrictName { get; set; }
        public string CityName { get; set; }
        public string AgentName { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }

        public string? CreationUser { get; set; }
        public string? UpdateUser { get; set; }
        public string? ReturnReasonName { get; set; }
        public string? CancelReasonName { get; set; }
        public string? Map { get; set; }
        /// <summary>
        /// Typed as int rather than bool, so values other than 0 and 1 can be held.
        /// </summary>
        public int CanReOpen { get; set; }
        public decimal? DiscountAmountAdd { get; set; }
        public string? ChannelName { get; set; }
        public string TeamNames { get; set; }
        public string? Services { get; set; }
        public string? WorkTimes { get; set; }
        public string? PaymentTypeName { get; set; }
        /// <summary>
        /// Text, not decimal, so any figures in it must be parsed before arithmetic.
        /// </summary>
        public string? TotalTaxNet { get; set; }
        public string? FinishUser { get; set; }
        public string? ServicesName { get; set; }
        public string? AssignUser { get; set; }
        public bool IsReview { get; set; }
        public TeamStatus TeamStatus { get; set; }
        public string? TeamStatusNotes { get; set; }

        /// <summary>
        /// Discount stands apart from DiscountAmount and DiscountAmountAdd; nothing in this model
        /// ties the three together.
        /// </summary>
        public decimal? Discount { get; set; }
        public int? ExternalId { get; set; }
        public DateTime? SendDate { get; set; }
    }
}
