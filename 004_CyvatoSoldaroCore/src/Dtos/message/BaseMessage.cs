/*
 * Wraps a result: a success flag, a message text and a reference-type payload.
 */
namespace Cyvato.Soldaro.Core.Dtos.message
{
    public class BaseMessage<T> where T : class
    {

        public bool Status { get; set; }
        public string Message { get; set; }

        public T ReturnEntity { get; set; }
    }
}
