using System.Globalization;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Cyvato.Soldaro.Core.Dtos.Helper
{
    /// <summary>
    /// Binds a decimal form value with the invariant culture, so "12.50" keeps its dot whatever
    /// the request culture; an empty value binds null and an unreadable one is a model error.
    /// </summary>
    public class InvariantDecimalModelBinder : IModelBinder
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName).FirstValue;
            if (string.IsNullOrWhiteSpace(value))
                return Task.CompletedTask;
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var result))
                bindingContext.Result = ModelBindingResult.Success(result);
            else
                bindingContext.ModelState.TryAddModelError(bindingContext.ModelName, $"'{value}' is not a number.");
            return Task.CompletedTask;
        }
    }
}
