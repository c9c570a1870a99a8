/*
 * Records a latitude/longitude pair for an order, with optional links to a city and to an agent
 * location, plus a creation date.
 */
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Soldaro;

namespace Cyvato.Soldaro.Core.Entities.Order
{
    public class TbOrderLocation
    {
        public int OrderLocationCode { get; set; }
        public int OrderCode { get; set; }
        /// <summary>
        /// Lat and Lng are strings, so they must be parsed before any distance or map arithmetic.
        /// </summary>
        public string? Lat { get; set; }
        public string? Lng { get; set; }
        public int? CityId { get; set; }
        public TbCity? City { get; set; }
        public DateTime CreatedDate { get; set; }
        public int? AgentLocationId { get; set; }
        public TbAgentLocation AgentLocation { get; set; }

        public virtual TbOrder OrderCodeNavigation { get; set; }
    }
}
