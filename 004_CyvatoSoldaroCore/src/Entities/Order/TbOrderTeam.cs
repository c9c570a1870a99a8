/*
 * Links an order to a team for a given work time through codes with matching navigation
 * properties. TbOrderTeamEmployees lists the employees on that assignment and is not initialised
 * here, so it is null on a new instance.
 */
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Core.Entities.Order
{
    /// <summary>
    /// Databse Table with what team are take the order.
    /// </summary>
    public class TbOrderTeam
    {
        public int OrderTeamCode { get; set; }
        public int OrderCode { get; set; }
        public int TeamCode { get; set; }
        public int WorkTimeCode { get; set; }

        public virtual TbOrder OrderCodeNavigation { get; set; }
        public virtual ICollection<TbOrderTeamEmployee> TbOrderTeamEmployees { get; set; }
        public virtual TbTeam TeamCodeNavigation { get; set; }
        public virtual TbWorkTime WorkTimeCodeNavigation { get; set; }
    }
}
