namespace Cyvato.Soldaro.Core.Entities.Stores
{
    /// <summary>
    /// PreSteps is 1, not the default 0, so an unset value matches no member.
    /// </summary>
    public enum ApprovalStatus
    {
        PreSteps=1,
        WaitingForApproval=2,
        Rejected=3,
        Approved=4,
        Cancelled=5
    }
}
