/*
 * Employee groups numbered 1 to 4, so 0 matches none.
 */
namespace Cyvato.Soldaro.Core.Entities.Lookup
{
    public enum EmployeeType
    {
        EmployeeTeam = 1,
        Managment = 2,
        Sales = 3,
        SalesPerson = 4
    }
}
