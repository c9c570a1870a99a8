using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Identity.Management;
using Microsoft.AspNetCore.Identity;

namespace Cyvato.Soldaro.Core.Entities.Soldaro;

/// <summary>
/// Sign-in account. UserCode is the key its roles point to; EmployeeCode links the employee behind it.
/// </summary>
public class TbUser : IdentityUser<int>
{
    public int UserCode { get; set; }

    public string Name { get; set; }

    public int? EmployeeCode { get; set; }

    /// <summary>
    /// The UserType value of the account (0 when not set).
    /// </summary>
    public int UserType { get; set; }

    public bool IsActive { get; set; }

    public bool IsDeleted { get; set; }

    /// <summary>
    /// The last verification code mailed to the user and when it stops being valid.
    /// </summary>
    public string? ForgetPasswordCode { get; set; }

    public DateTime? ExpireDateCode { get; set; }

    public virtual TbEmployee EmployeeCodeNavigation { get; set; }

    public virtual ICollection<UserRole> UserRole { get; set; } = new List<UserRole>();
}
