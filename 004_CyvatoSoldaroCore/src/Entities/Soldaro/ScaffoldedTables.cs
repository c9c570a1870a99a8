namespace Cyvato.Soldaro.Core.Entities.Soldaro;

// Tables of the product's database that the model maps and no code of this program reads.

public partial class TbAdvVisitor
{
    public int AdvVisitorCode { get; set; }
}

public partial class TbAgentDevice
{
    public int AgentDeviceCode { get; set; }
}

public partial class TbAgentNotification
{
    public int AgentNotificationCode { get; set; }
}

public partial class TbAgentPayment
{
    public int AgentPaymentCode { get; set; }
}

public partial class TbAuthority
{
    public int AuthorityCode { get; set; }
}

/// <summary>
/// A customer of a campaign; read through the view VwCampaignAgent.
/// </summary>
public partial class TbCampaignAgent
{
    public int CampaignAgentCode { get; set; }
    public int CampaignCode { get; set; }
    public int AgentCode { get; set; }
}

public partial class TbCampaignCondition
{
    public int CampaignConditionCode { get; set; }
}

public partial class TbCampaignType
{
    public int CampaignTypeCode { get; set; }
}

public partial class TbGroup
{
    public int GroupCode { get; set; }
}

public partial class TbObject
{
    public int ObjectCode { get; set; }
}

public partial class TbOffer
{
    public int OfferCode { get; set; }
}

public partial class TbOfferType
{
    public int OfferTypeCode { get; set; }
}

public partial class TbTempCampaignCondition
{
    public int TempCampaignConditionCode { get; set; }
}

/// <summary>
/// A marketing campaign sent to customers.
/// </summary>
public partial class TbCampaign
{
    public int CampaignCode { get; set; }
    public bool IsSent { get; set; }
    public DateTime? UpdatedDate { get; set; }
    public DateTime? StartDate { get; set; }
    public bool SendNow { get; set; }
    public bool IsActive { get; set; }
    public bool IsDeleted { get; set; }
}

/// <summary>
/// Job settings kept in one row.
/// </summary>
public partial class TbSetting
{
    public int SettingCode { get; set; }
    public bool IsAgentCare { get; set; }
}

/// <summary>
/// Read model of a database view: one row per campaign and customer; keyless.
/// </summary>
public partial class VwCampaignAgent
{
    public int CampaignCode { get; set; }
    public string? Mobile { get; set; }
    public DateTime? StartDate { get; set; }
    public bool IsSent { get; set; }
    public bool SendNow { get; set; }
    public bool IsActive { get; set; }
    public bool IsDeleted { get; set; }
}

/// <summary>
/// Read model of a database view over orders; keyless.
/// </summary>
public partial class VwOrder
{
    public int OrderCode { get; set; }
    public string? Mobile { get; set; }
    public DateTime VisitDate { get; set; }
    public string? WorkTimes { get; set; }
    public bool IsCancel { get; set; }
    public bool IsFinish { get; set; }
    public bool IsReopen { get; set; }
}

/// <summary>
/// Read model of a database view over evaluations; keyless.
/// </summary>
public partial class VwEvaluation
{
    public int EvaluationCode { get; set; }
}
