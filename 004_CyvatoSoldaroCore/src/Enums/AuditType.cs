/*
 * Audited event kinds. appClose is 9 and signUp is 8, so declaration order differs from numeric
 * order.
 */
namespace Cyvato.Soldaro.Core.Enums
{
    public enum AuditType
    {
        None = 0, // Default State Needed To DB
        register = 1,
        edit = 2,
        delete = 3,
        get = 4,
        login=5,
        logout=6,
        appStart = 7,
        appClose=9,
        signUp=8
    }
}
