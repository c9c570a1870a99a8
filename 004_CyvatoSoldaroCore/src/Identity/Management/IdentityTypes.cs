using Cyvato.Soldaro.Core.Entities.Soldaro;
using Microsoft.AspNetCore.Identity;

namespace Cyvato.Soldaro.Core.Identity.Management
{
    /// <summary>
    /// Application role; soft-deleted roles are filtered out by RoleConfiguration.
    /// </summary>
    public class Role : IdentityRole<int>
    {
        public bool IsDeleted { get; set; }
        public string? NameAr { get; set; }
        public string? NameEn { get; set; }
        public virtual ICollection<UserRole> UserRole { get; set; } = new List<UserRole>();
    }

    /// <summary>
    /// Links a user, by its UserCode, to a role.
    /// </summary>
    public class UserRole : IdentityUserRole<int>
    {
        public virtual TbUser User { get; set; }
        public virtual Role Role { get; set; }
    }

    public class UserClaim : IdentityUserClaim<int>
    {
    }

    public class UserLogin : IdentityUserLogin<int>
    {
    }

    public class RoleClaim : IdentityRoleClaim<int>
    {
    }

    public class UserToken : IdentityUserToken<int>
    {
    }
}
