/*
 * Three lead kinds numbered 1 to 3, so 0 matches none of them.
 */
namespace Cyvato.Soldaro.Core.Entities.Crm
{
    public enum LeadsTypes
    {
        Proposed = 1,
        Inquiry = 2,
        VIP = 3
    }
}
