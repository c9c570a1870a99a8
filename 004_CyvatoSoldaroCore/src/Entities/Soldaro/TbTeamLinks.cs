using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Core.Entities.Soldaro;

/// <summary>
/// A working time a team takes orders in.
/// </summary>
public partial class TbTeamWorkTime
{
    public int TeamWorkTimeCode { get; set; }

    public int TeamCode { get; set; }

    public int WorkTimeCode { get; set; }

    public virtual TbTeam TeamCodeNavigation { get; set; } = null!;

    public virtual TbWorkTime WorkTimeCodeNavigation { get; set; } = null!;
}

/// <summary>
/// A service category a team serves.
/// </summary>
public partial class TbTeamServiceCategory
{
    public int TeamServiceCategoryCode { get; set; }

    public int TeamCode { get; set; }

    public int ServiceCategoryCode { get; set; }

    public virtual TbTeam TeamCodeNavigation { get; set; } = null!;

    public virtual TbServiceCategory ServiceCategoryCodeNavigation { get; set; } = null!;
}
