namespace Cyvato.Soldaro.Core.Common.LocationLogReport;

public static class Enums
{
    /// <summary>
    /// Status codes passed to the response messages.
    /// </summary>
    public static class StatusCode
    {
        public const int Success = 200;
        public const int BadRequest = 400;
    }
}
