/*
 * Exception that pairs its message with an integer status code; IsCustome stays true unless a
 * caller clears it.
 */
namespace Cyvato.Soldaro.Core.Common.Exceptions
{
    public class ExceptionCommonReponse : Exception
    {
        public int StatusCode { get; set; }
        public bool IsCustome { get; set; } = true;

        public ExceptionCommonReponse(string message, int statusCode)
            : base(message)
        {
            StatusCode = statusCode;
        }
    }
}
