/*
 * Input for saving a lead; Id satisfies IBaseIdNullable and may be left null.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Crm;

namespace Cyvato.Soldaro.Application.Dtos.CRM
{
    public class LeadsEditDto:IBaseIdNullable
    {
        public int? Id { get; set; }
        /// <summary>
        /// CityId is a plain int, so an omitted value binds as 0, while ChannelId stays null when
        /// absent.
        /// </summary>
        public int CityId { get; set; }
        public int? VIPNumber { get; set; }
        public int? DiscuontPercentage { get; set; }
        public string Mobile { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public int? ChannelId { get; set; }
        public LeadsTypes LeadsTypes { get; set; }



    }
}
