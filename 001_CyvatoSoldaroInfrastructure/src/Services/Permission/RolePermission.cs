/*
 * Resolves a user's permissions from the database. The role names in the principal's role claims
 * are joined to the role table, and those roles' claims of the permission type are returned. They
 * come back either as new Claim objects for the authorization handler or as a yes/no check on the
 * current request's user.
 */
using System.Security.Claims;
using Cyvato.Soldaro.Core.Identity.Management;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Infrastructure.Services.Permission
{
    /// <summary>
    /// A user's permissions are the claims of the roles named in the user's token.
    /// </summary>
    public class RolePermission : IRolePermission
    {
        public const string PermissionClaimType = "Permission";

        private readonly AppDbContext _context;
        private readonly IHttpContextAccessor _accessor;

        public RolePermission(AppDbContext context, IHttpContextAccessor accessor)
        {
            _context = context;
            _accessor = accessor;
        }

        public Task<List<Claim>> getPermisionForUserAsync(AuthorizationHandlerContext context)
            => getPermisionForUserAsync(context.User.Claims);

        /// <summary>
        /// The query runs when ToListAsync executes, so each call reads the database again; each
        /// result carries only the stored type and value.
        /// </summary>
        public Task<List<Claim>> getPermisionForUserAsync(IEnumerable<Claim> claims)
            => Permissions(claims).Select(c => new Claim(c.ClaimType, c.ClaimValue)).ToListAsync();

        /// <summary>
        /// Whether the user of the current request holds the given permission.
        /// </summary>
        public bool CheckRoleFound(string role)
        {
            // Outside a request there is no HttpContext, so the claim list is empty, no role
            // matches and the check answers false.
            var claims = _accessor.HttpContext?.User.Claims ?? Enumerable.Empty<Claim>();
            return Permissions(claims).Any(c => c.ClaimValue == role);
        }

        private IQueryable<RoleClaim> Permissions(IEnumerable<Claim> claims)
        {
            // Role names are copied into a list first so Contains can become part of the SQL
            // filter; a user with no role claims gets no rows.
            var roles = claims.Where(c => c.Type == ClaimTypes.Role).Select(c => c.Value).ToList();
            return from claim in _context.RoleClaims
                   join role in _context.Roles on claim.RoleId equals role.Id
                   where roles.Contains(role.Name) && claim.ClaimType == PermissionClaimType
                   select claim;
        }
    }
}
