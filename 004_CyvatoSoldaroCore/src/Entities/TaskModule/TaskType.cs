/*
 * Two task kinds, orderAssign at 1 and ticketSupport at 2, so 0 matches neither.
 */
namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    public enum TaskType
    {
        orderAssign =1,
        ticketSupport=2
    }
}
