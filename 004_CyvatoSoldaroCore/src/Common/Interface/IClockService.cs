/*
 * Exposes the current local and UTC time through an interface instead of static DateTime calls.
 */
namespace Cyvato.Soldaro.Core.Common.Interface {
    public interface IClockService
    {
        DateTime Now { get; }
        DateTime UtcNow { get; }
    }
} 
