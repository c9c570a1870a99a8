/*
 * Declares the envelope builders that business classes depend on. GeneralResponseMessageService
 * implements it as a singleton, so one instance serves every request.
 */
using Cyvato.Soldaro.Core.Common.Response;

namespace Application.IBusiness.Common
{
    /// <summary>
    /// Builds the response envelopes the business classes return.
    /// </summary>
    public interface IGeneralResponseMessageService
    {
        GeneralResponse SuccessMessage(object data = null, string message = "", int statusCode = 200);

        GeneralResponsePagination SuccessMessagePagination(object data, int totalItems, string message = "", int statusCode = 200);

        GeneralResponse ErrorMessage(string message = "", int statusCode = 400, object data = null);

        GeneralResponse WarningMessage(string message = "");
    }
}
