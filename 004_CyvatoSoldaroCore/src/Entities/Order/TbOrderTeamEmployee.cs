using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Core.Entities.Order
{
    /// <summary>
    /// Database Table to determine what employees in the team who are take the order.
    /// </summary>
    public class TbOrderTeamEmployee
    {
        /// <summary>
        /// Long key, while other order keys are int.
        /// </summary>
        public long OrderTeamEmployeeCode { get; set; }
        public int OrderTeamCode { get; set; }
        public int EmployeeCode { get; set; }
        /// <summary>
        /// Marks which team member is responsible for the order.
        /// </summary>
        public bool IsResponsible { get; set; }
        public DateTime CreatedDate { get; set; }

        public virtual TbEmployee EmployeeCodeNavigation { get; set; }
        public virtual TbOrderTeam OrderTeamCodeNavigation { get; set; }
    }
}
