namespace Cyvato.Soldaro.Core.Entities.Stores
{
    /// <summary>
    /// NoneReview is 1, not the default 0, so an unset value matches no member.
    /// </summary>
    public enum ApprovalStatus
    {
        NoneReview=1,
        Pending=2,
        Reject=3,
        Accept=4,
        UpdateRequest=5
    }
}
