using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Options;

namespace Cyvato.Soldaro.Infrastructure.Services.Permission
{
    /// <summary>
    /// Met when the user holds the permission the policy is named after, such as "salesOrder.view".
    /// </summary>
    public class PermissionRequirement(string permission) : IAuthorizationRequirement
    {
        public string Permission { get; } = permission;
    }

    public class PermissionHandler(IRolePermission rolePermission) : AuthorizationHandler<PermissionRequirement>
    {
        protected override async Task HandleRequirementAsync(AuthorizationHandlerContext context, PermissionRequirement requirement)
        {
            var permissions = await rolePermission.getPermisionForUserAsync(context);
            if (permissions.Any(p => p.Value == requirement.Permission))
                context.Succeed(requirement);
        }
    }

    /// <summary>
    /// Every policy name a controller gives is a permission: signed-in users holding it pass.
    /// </summary>
    public class PermissionPolicyProvider(IOptions<AuthorizationOptions> options) : DefaultAuthorizationPolicyProvider(options)
    {
        public override async Task<AuthorizationPolicy> GetPolicyAsync(string policyName)
            => await base.GetPolicyAsync(policyName)
               ?? new AuthorizationPolicyBuilder().RequireAuthenticatedUser().AddRequirements(new PermissionRequirement(policyName)).Build();
    }
}
