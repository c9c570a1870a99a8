/*
 * Carries two integer settings, MAXMINUTE and MAXMINUTEPermission, with no logic of its own.
 */
namespace Cyvato.Soldaro.Core.Dtos.Settings
{
    public class MaxTimeToken
    {
        public int MAXMINUTE { get; set; }
        public int MAXMINUTEPermission { get; set; }
    }
}
