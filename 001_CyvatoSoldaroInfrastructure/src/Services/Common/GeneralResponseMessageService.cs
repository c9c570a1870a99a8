/*
 * Builds the GeneralResponse envelopes returned by the business classes. Each method only copies
 * its arguments into a new envelope and sets Success, with no state and no side effects.
 */
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Infrastructure.Services.Common
{
    public class GeneralResponseMessageService : IGeneralResponseMessageService
    {
        public GeneralResponse SuccessMessage(object data = null, string message = "", int statusCode = 200)
        {
            return new GeneralResponse { Success = true, Data = data, Message = message, StatusCode = statusCode };
        }

        /// <summary>
        /// TotalItems is taken as given and is not checked against Data.
        /// </summary>
        public GeneralResponsePagination SuccessMessagePagination(object data, int totalItems, string message = "", int statusCode = 200)
        {
            return new GeneralResponsePagination { Success = true, Data = data, Message = message, StatusCode = statusCode, TotalItems = totalItems };
        }

        /// <summary>
        /// Data is optional so an error can still carry a payload, and the status defaults to 400.
        /// </summary>
        public GeneralResponse ErrorMessage(string message = "", int statusCode = 400, object data = null)
        {
            return new GeneralResponse { Success = false, Data = data, Message = message, StatusCode = statusCode };
        }

        /// <summary>
        /// A request that was understood but changed nothing: not a success, status 200.
        /// </summary>
        public GeneralResponse WarningMessage(string message = "")
        {
            return new GeneralResponse { Success = false, Message = message, StatusCode = 200 };
        }
    }
}
