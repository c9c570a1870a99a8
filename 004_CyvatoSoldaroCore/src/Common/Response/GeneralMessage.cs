namespace Cyvato.Soldaro.Core.Common.Response
{
    /// <summary>
    /// Builds the response envelope where no response message service is at hand.
    /// </summary>
    public static class GeneralMessage
    {
        public static GeneralResponse Ok(object data = null, string message = "", int statusCode = 200)
            => new GeneralResponse { Success = true, Data = data, Message = message, StatusCode = statusCode };

        public static GeneralResponse Error(string message = "", object data = null, int statusCode = 400)
            => new GeneralResponse { Success = false, Data = data, Message = message, StatusCode = statusCode };
    }
}
