/*
 * Fixed integer IDs under department and position names; as constants, they are compiled into
 * every caller.
 */
namespace Cyvato.Soldaro.Core.Common
{
    public static class ManagersId
    {
        public const int Store = 12;
        public const int Sales = 1;
        public const int HR = 0;
        public const int Finance = 28;
        public const int SalesAccountantPosition = 46;
    }
}
