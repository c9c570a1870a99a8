/*
 * Action filter that blocks registering a role when a stored role already has the same Name,
 * NameEn or NameAr, returning a localized 400 instead of running the action.
 */
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Identity.Management;
using Cyvato.Soldaro.CoreIdentity.Dtos;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Localization;
using WebApi.Resources;

namespace Users.API.ActionFilter
{
    public class ValidateRoleExist : IAsyncActionFilter
    {
       
        private readonly IRepositoryApp<Role> _roleRepo;
        private readonly IStringLocalizer<Resource> _localizer;
        public ValidateRoleExist( IRepositoryApp<Role> roleRepo,
           IStringLocalizer<Resource> localizer)
        {
            _localizer = localizer;
            _roleRepo = roleRepo;
        }
        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {

            // Reads the first action argument as the registration DTO, so the filtered action's
            // DTO must be its first parameter.
            var role = context.ActionArguments.Values.FirstOrDefault() as RoleRegisterDto;

            // A single matching field is enough to count as a duplicate; all three names need not
            // match.
            var vexist = (await _roleRepo.GetAllAsync(x => x.Name == role.Name || x.NameEn == role.NameEn || x.NameAr == role.NameAr)).FirstOrDefault();

            if (vexist != null)
            {
                // Setting Result and returning without calling next stops the pipeline, so the
                // action never runs.
                context.Result = new BadRequestObjectResult(_localizer["rolefound"].Value);
                return;
            }

            await next.Invoke();
        }
    }
}
