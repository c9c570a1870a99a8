/*
 * Three kinds at 1, 4 and 10, so 0, 2 and 3 match none.
 */
namespace Cyvato.Soldaro.Core.Enums
{
    public enum UserTypeTeamWorm
    {
        AffilateMerchant = 1,
        Employee = 4,
        Other = 10
    }
}
