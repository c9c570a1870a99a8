namespace Cyvato.Soldaro.Core.Entities.Hr;

/// <summary>
/// Look-up of the organization types a company client can have.
/// </summary>
public class TbClientOrganizationType
{
    public int ClientOrganizationTypeCode { get; set; }

    public string ClientOrganizationTypeName { get; set; } = null!;
}

/// <summary>
/// Look-up of the activities (statuses) of a company client.
/// </summary>
public class TbClientStatus
{
    public int ClientStatusCode { get; set; }

    public string ClientStatusName { get; set; } = null!;
}
