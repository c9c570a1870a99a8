/*
 * Exposes local and UTC current time by reading the system clock on each access.
 */
using Cyvato.Soldaro.Core.Common.Interface;

namespace Cyvato.Soldaro.Infrastructure.Services.Common
{
    public class ClockService : IClockService
    {
        public DateTime Now => DateTime.Now;

        public DateTime UtcNow => DateTime.UtcNow;
    }
}
