/*
 * Assigns a team and work time to an order by codes alone, with no navigation properties.
 */
namespace Cyvato.Soldaro.Core.Entities.Order
{
    public class TbOrderReopenTeam
    {
        public int OrderReopenTeamCode { get; set; }
        public int OrderCode { get; set; }
        public int TeamCode { get; set; }
        public int WorkTimeCode { get; set; }
    }
}
