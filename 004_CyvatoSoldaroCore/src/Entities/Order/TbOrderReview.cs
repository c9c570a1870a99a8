/*
 * Stores one review of an order: five answers Q1 to Q5 as non-nullable strings, optional integer
 * ratings and a comment, a site visit time and the creation date. Nothing here bounds the rating
 * values.
 */
namespace Cyvato.Soldaro.Core.Entities.Order
{
    public class TbOrderReview
    {
        public int ReviewCode { get; set; }
        public int OrderCode { get; set; }
        public string Q1 { get; set; }
        public string Q2 { get; set; }
        public string Q3 { get; set; }
        public string Q4 { get; set; }
        public string Q5 { get; set; }
        public DateTime CreatedDate { get; set; }
        public string? RateComment { get; set; }
        public int? ServiceRate { get; set; }
        public int? OfficeRate { get; set; }
        public int? MaintainRate { get; set; }
        public int? TimingRate { get; set; }
        public DateTime? SiteVisitTime { get; set; }

        public virtual TbOrder OrderCodeNavigation { get; set; }
    }
}
