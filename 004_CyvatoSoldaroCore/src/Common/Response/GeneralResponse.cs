/*
 * Response envelopes: a success flag, data, message and status code; an error variant with per-key
 * model state messages; and a paged variant that adds the total item count.
 */
using System.Collections.Generic;

namespace Cyvato.Soldaro.Core.Common.Response
{
    public class GeneralResponse
    {
        public bool Success { get; set; }
        public object Data { get; set; }
        public string Message { get; set; }
        public int StatusCode { get; set; }
    }

    public class ErrorGeneralResponse : GeneralResponse
    {
        public List<ModelStateErrorsDto> ModelStateErrors { get; set; }
    }

    public class ModelStateErrorsDto
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Repeats GeneralResponse's fields instead of deriving from it, so it can't be passed where a
    /// GeneralResponse is expected.
    /// </summary>
    public class GeneralResponsePagination
    {
        public bool Success { get; set; }
        public object Data { get; set; }
        public string Message { get; set; }
        public int StatusCode { get; set; }
        public int TotalItems { get; set; }
    }
}
