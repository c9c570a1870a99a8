/*
 * Wraps another model binder and, after it has run, sets every public writable string property of
 * the bound object that is still null to an empty string.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Reflection;

namespace Cyvato.Soldaro.Infrastructure.Services.Common
{
    public class EmptyStringObjectModelBinder : IModelBinder
    {
        private readonly IModelBinder _fallbackBinder;

        public EmptyStringObjectModelBinder(IModelBinder fallbackBinder)
        {
            _fallbackBinder = fallbackBinder;
        }

        public async Task BindModelAsync(ModelBindingContext bindingContext)
        {
            // The fallback binds first, so only properties it left null are replaced.
            await _fallbackBinder.BindModelAsync(bindingContext);

            // If no model was produced, there is nothing to fill.
            if (bindingContext.Model == null)
            {
                return;
            }

            var properties = bindingContext.Model.GetType().GetProperties();
            foreach (PropertyInfo propertyInfo in properties)
            {
                var value = propertyInfo.GetValue(bindingContext.Model);

                // Only top-level properties are visited; nested objects keep their nulls.
                if (propertyInfo.PropertyType == typeof(string) && value == null && propertyInfo.CanWrite)
                {
                    propertyInfo.SetValue(bindingContext.Model, string.Empty);
                }
            }
        }
    }
}
