/*
 * Numbers actions from 1 to 8 without gaps, so the default 0 matches none of them.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum ActionType
    {
        Create = 1,
        Update = 2,
        SendToOdoo = 3,
        OdooApprove = 4,
        OdooReject = 5,
        Activate = 6,
        Deactivate = 7,
        DocumentUpload = 8
    }
}
