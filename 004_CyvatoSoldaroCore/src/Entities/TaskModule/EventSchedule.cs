/*
 * Scheduled job kinds numbered 1 to 9 without gaps, so the default 0 names none of them.
 */
namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    public enum EventSchedule
    {
        taskShift = 1,
        agentCareJob = 2,
        assignOrderJob = 3,
        campaignAgentsJob = 4,
        reviewJob = 5,
        visitJob = 6,
        assignPendingOrder =7,
        ClientCollectionReminder = 8,
        VisitReminder = 9
    }
}
