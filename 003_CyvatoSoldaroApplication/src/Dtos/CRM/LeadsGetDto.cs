/*
 * Lead data as returned, with trace fields from BaseEntityGetTrace and display names beside the
 * CityId, ChannelId and LeadsTypes keys.
 */
using Cyvato.Soldaro.Core.Entities.Crm;
using Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.CRM
{
    public class LeadsGetDto:BaseEntityGetTrace
    {
        public int CityId { get; set; }
        public int? ChannelId { get; set; }
        public int? VIPNumber { get; set; }
        public int? DiscuontPercentage { get; set; }
        public string Mobile { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? CityName { get; set; }
        public string? ChannelName { get; set; }
        public LeadsTypes LeadsTypes { get; set; }
        /// <summary>
        /// LeadsTypeName holds a text form beside the raw LeadsTypes enum value.
        /// </summary>
        public string? LeadsTypeName { get; set; }

    }
}
