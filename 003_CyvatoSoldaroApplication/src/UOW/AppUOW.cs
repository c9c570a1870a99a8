/*
 * Defines an empty unit-of-work class that holds no state whatsoever.
 */
namespace Cyvato.Soldaro.Application.UOW
{
    public class AppUOW
    {
        public AppUOW()
        {
        }
    }
}
