/*
 * Flattened list row for a question answered in a client review, joining start and end status
 * names and colors, the action name, and client, team and order price details into one object.
 */
using Core.Common;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewQuestionListDto : BaseEntityGetTrace
    {
        public string? NameEn { get; set; }
        public string? NameAr { get; set; }
        public string? StartStatusName { get; set; }
        public int ClientId { get; set; }
        public string? StartStatusColor { get; set; }
        public string? EndStatusName { get; set; }
        public int? EndStatusId { get; set; }
        public int? ClientReviewActionDoingId { get; set; }
        public string? EndStatusColor { get; set; }
        public string? Note { get; set; }
        /// <summary>
        /// Value, Mobile and TeamName are non-nullable with no initializer, so they read null until
        /// set.
        /// </summary>
        public string Value { get; set; }
        public int? OrderId { get; set; }
        public decimal? ClientPrice { get; set; }
        public string? ClientName { get; set; }
        public string Mobile { get; set; }
        public string? ClientReviewActionDoingName { get; set; }
        public string TeamName { get; set; }
    }
}
