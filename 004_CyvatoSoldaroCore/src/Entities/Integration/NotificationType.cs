/*
 * Declared out of numeric order: Info 4 and Error 5 come after VisitPlan 6 and AdminAlert 7.
 */
namespace Cyvato.Soldaro.Core.Entities.Integration
{
    public enum NotificationType
    {
        Task = 1,
        Order = 2,
        Approval = 3,
        VisitPlan = 6,
        AdminAlert = 7,
        Info = 4,
        Error = 5,
    }
}
