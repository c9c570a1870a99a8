namespace Cyvato.Soldaro.Core.Common.Response
{
    /// <summary>
    /// Status codes put into a successful response, numbered as the HTTP codes.
    /// </summary>
    public static class SuccessCodes
    {
        public const int Success = 200;
    }

    /// <summary>
    /// Status codes put into an error response, numbered as the HTTP codes.
    /// </summary>
    public static class ErrorCodes
    {
        public const int ArgumentInvalid = 400;
    }
}
