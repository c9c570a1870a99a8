/*
 * Declares how a user's permission claims are fetched, from an authorization handler context or
 * from a claim set, plus a boolean role check.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;

namespace Cyvato.Soldaro.Infrastructure.Services.Permission
{
    public interface IRolePermission
    {
        Task<List<Claim>> getPermisionForUserAsync(AuthorizationHandlerContext context);
        Task<List<Claim>> getPermisionForUserAsync(IEnumerable<Claim> claims);
        bool CheckRoleFound(string role);
    }
}
