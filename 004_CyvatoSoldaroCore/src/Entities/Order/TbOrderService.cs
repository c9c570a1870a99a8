/*
 * Records one service line on an order with price, optional quantity and notes, and optional
 * fields for the team or employee who added it and when.
 */
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Core.Entities.Order
{
    /// <summary>
    /// Databse Table with all sevices are customer paid for.
    /// </summary>
    public class TbOrderService
    {
        public int OrderServiceCode { get; set; }
        public int OrderCode { get; set; }
        public int ServiceCode { get; set; }
        public decimal Price { get; set; }
        public decimal? Quantity { get; set; }
        public string? Notes { get; set; }
        /// <summary>
        /// ParentCode has no navigation property here, so a parent line it refers to has to be
        /// looked up by its code.
        /// </summary>
        public int? ParentCode { get; set; }
        public int? OfferTypeCode { get; set; }
        /// <summary>
        /// IsTeamAdded is nullable and separate from AddedByTeamId, so the flag and the team id can
        /// disagree unless the writer keeps them in step.
        /// </summary>
        public bool? IsTeamAdded { get; set; }
        public int? AddedByTeamId { get; set; }
        public int? AddedByEmployeeId { get; set; }
        public DateTime? AddedDate { get; set; }

        // علاقات التنقل
        public virtual TbOrder OrderCodeNavigation { get; set; }
        public virtual TbService ServiceCodeNavigation { get; set; }
        public virtual TbTeam? AddedByTeam { get; set; }
        public virtual TbEmployee? AddedByEmployee { get; set; }
    }
}
