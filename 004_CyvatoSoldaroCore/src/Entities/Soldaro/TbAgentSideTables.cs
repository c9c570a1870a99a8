using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Core.Entities.Soldaro;

/// <summary>
/// Customer-care mark on an agent.
/// </summary>
public partial class TbAgentCare
{
    public int AgentCareCode { get; set; }

    public int AgentCode { get; set; }

    public virtual TbAgent AgentCodeNavigation { get; set; } = null!;
}

/// <summary>
/// A customer's shopping cart.
/// </summary>
public partial class TbAgentCart
{
    public int AgentCartCode { get; set; }

    public int AgentCode { get; set; }

    public virtual TbAgent AgentCodeNavigation { get; set; } = null!;

    public virtual ICollection<TbAgentCartService> TbAgentCartServices { get; set; } = new List<TbAgentCartService>();
}

/// <summary>
/// One service in a customer's cart.
/// </summary>
public partial class TbAgentCartService
{
    public int AgentCartServiceCode { get; set; }

    public int AgentCartCode { get; set; }

    public int ServiceCategoryCode { get; set; }

    public int ServiceCode { get; set; }

    public virtual TbAgentCart AgentCartCodeNavigation { get; set; } = null!;

    public virtual TbServiceCategory ServiceCategoryCodeNavigation { get; set; } = null!;

    public virtual TbService ServiceCodeNavigation { get; set; } = null!;
}

/// <summary>
/// A sign-in token issued to a customer.
/// </summary>
public partial class TbAgentToken
{
    public int AgentTokenCode { get; set; }

    public int AgentCode { get; set; }

    public virtual TbAgent AgentCodeNavigation { get; set; } = null!;
}

/// <summary>
/// A service included in an offer.
/// </summary>
public partial class TbOfferService
{
    public int OfferServiceCode { get; set; }

    public int ServiceCode { get; set; }

    public virtual TbService ServiceCodeNavigation { get; set; } = null!;
}
