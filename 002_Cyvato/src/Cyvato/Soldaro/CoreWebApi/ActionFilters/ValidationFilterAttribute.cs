/*
 * Stops an MVC action before it runs when model binding or validation has left the model state
 * invalid, and answers with 400 Bad Request instead. Only the before-action hook does work; the
 * after-action hook is empty.
 */
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Cyvato.Soldaro.CoreWebApi.ActionFilters
{
    public class ValidationFilterAttribute : IActionFilter
    {
        public void OnActionExecuting(ActionExecutingContext context)
        {
            var modelState = context.ModelState;

            if (!modelState.IsValid)
            {
                // Collect all errors into a dictionary
                var errors = modelState
                             .Where(x => x.Value?.Errors.Count > 0)
                             .ToDictionary(
                                 kvp => kvp.Key,
                                 kvp => kvp.Value!.Errors
                                         .Select(e => string.IsNullOrWhiteSpace(e.ErrorMessage)
                                                      ? "Invalid value"
                                                      : e.ErrorMessage)
                                         .ToList()
                             );

                var customError = new ErrorGeneralResponse
                {
                    Success = false,
                    ModelStateErrors = modelState.GetModelStateErrors_()
                };

                // Setting Result inside OnActionExecuting short-circuits the pipeline, so the
                // action body never runs. This constructor turns the model state into an error
                // object that maps each key to its messages.
                context.Result = new BadRequestObjectResult(context.ModelState);
            }

        }

        /// <summary>
        /// Nothing to do after the action, since all checking happens before it.
        /// </summary>
        public void OnActionExecuted(ActionExecutedContext context)
        {
        }
    }
}
