/*
 * Query parameters for a paged lead search, adding optional lead filters and display names to the
 * paging fields of PaginationParam.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Crm;

namespace Cyvato.Soldaro.Application.Dtos.CRM
{
    public class LeadParam:PaginationParam
    {
        public int? CityId { get; set; }
        public string? Mobile { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public int? VIPNumber { get; set; }
        public int? DiscuontPercentage { get; set; }

        public int? ChannelId { get; set; }
        /// <summary>
        /// LeadsTypes is a non-nullable enum, so a caller that omits it gets the enum's default
        /// value instead of null.
        /// </summary>
        public LeadsTypes LeadsTypes { get; set; }
        public string? LeadsTypesValue { get; set; }
        public string? CityName { get; set; }
        public string? ChannelName { get; set; }
    }
}
