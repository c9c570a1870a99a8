using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod
{
    public static class ModelStateExtensions
    {
        /// <summary>
        /// One Key/Value row per model-state error, the key being the field in error.
        /// </summary>
        public static List<ModelStateErrorsDto> GetModelStateErrors_(this ModelStateDictionary modelState)
        {
            return modelState.SelectMany(entry => entry.Value.Errors.Select(error => new ModelStateErrorsDto { Key = entry.Key, Value = error.ErrorMessage }))
                             .ToList();
        }
    }
}
