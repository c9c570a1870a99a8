/*
 * Staff roles numbered 1 to 12 without gaps, with Other set apart at 100, so the default 0 names
 * no role.
 */
namespace Cyvato.Soldaro.Core.Enums
{
    public enum UserType
    {
        Admin=1,
        OperationSupervisor=2,
        TeamLeader=3,
        SalesMarketingSupervisor=4,
        HRManager=5,
        Accountant=6,
        SalesMarketingSpecialist=7,
        Marketing=8,
        SalesPerson=9,
        Driver=10,
        StoreKepper=11,
        SalseManager=12,

        Other = 100,
    }


}
