/*
 * Holds a request received before an order exists: name and mobile, city, optional agent and
 * service, requested visit date, source IP and channel symbol. Follow-up calls are tracked by
 * CallCounter and CallDate plus the three fixed slots CallDate1 to CallDate3 with CallBy1 to
 * CallBy3, next to the IsInquiry, IsEvaluation and IsNewOrder flags. Orders and evaluations that
 * point back to it through PendingCode appear in TbOrders and TbEvaluations.
 */
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Core.Entities.Order
{
    /// <summary>
    /// Database Table with what customer sent an order via apps.
    /// </summary>
    public class TbPending
    {
        public int PendingCode { get; set; }
        /// <summary>
        /// Optional here, unlike TbOrder.AgentCode, so a pending request can exist before it is
        /// tied to an agent row.
        /// </summary>
        public int? AgentCode { get; set; }
        public string Name { get; set; }
        public int CityCode { get; set; }
        public string? Mobile { get; set; }
        public int? ServiceCode { get; set; }
        public string? Notes { get; set; }
        public DateTime? VisitDate { get; set; }
        public string? IpAddress { get; set; }
        public string? ChannelSymbol { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// A plain int with no link to the numbered slots, so it can pass three while only three
        /// call dates and users are kept.
        /// </summary>
        public int CallCounter { get; set; }
        public DateTime? CallDate { get; set; }
        public bool IsInquiry { get; set; }
        public string? InquiryNotes { get; set; }
        public bool IsEvaluation { get; set; }
        public bool IsNewOrder { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public int? UpdatedBy { get; set; }
        public DateTime? CallDate1 { get; set; }
        public int? CallBy1 { get; set; }
        public DateTime? CallDate2 { get; set; }
        public int? CallBy2 { get; set; }
        public DateTime? CallDate3 { get; set; }
        public int? CallBy3 { get; set; }

        public virtual TbAgent AgentCodeNavigation { get; set; }
        public virtual TbCity CityCodeNavigation { get; set; }
        public virtual TbService ServiceCodeNavigation { get; set; }
        public virtual ICollection<TbEvaluation> TbEvaluations { get; set; } = new List<TbEvaluation>();
        public virtual ICollection<TbOrder> TbOrders { get; set; } = new List<TbOrder>();
    }
}
