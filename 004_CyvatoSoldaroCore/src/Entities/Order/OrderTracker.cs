using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Core.Entities.Order
{
    /// <summary>
    /// Tracks the location of a team for an order.
    /// </summary>
    public class OrderTracker
    {
        /// <summary>
        /// Every position sample is its own row, so a team on one order can have many.
        /// </summary>
        public int Id { get; set; }
        public int OrderId { get; set; }
        public int TeamId { get; set; }
        /// <summary>
        /// Doubles, while TbOrderLocation keeps Lat and Lng as strings; convert between the two.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTime CreationTime { get; set; }

        // Navigation properties
        public TbOrder Order { get; set; }
        public TbTeam Team { get; set; }
    }
}
