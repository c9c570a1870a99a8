/*
 * Three employee kinds numbered 1 to 3, leaving zero, the default, unnamed.
 */
namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public enum EmployeeType
    {
        Cleaners=1,
        Managment=2,
        CustomerServices=3
    }
}
