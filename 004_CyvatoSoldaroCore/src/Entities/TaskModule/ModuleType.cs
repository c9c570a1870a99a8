/*
 * Three modules: task is 1, order 2 and crm 3, so 0 matches none.
 */
namespace Cyvato.Soldaro.Core.Entities.TaskModule
{
    public enum ModuleType
    {
        task = 1,
        order = 2,
        crm = 3
    }
}
