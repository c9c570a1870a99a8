/*
 * Carries user data to and from the user business. It holds the list's filter and paging input and
 * the read shape projected from stored users. It also holds the edit form mapped onto them, a new
 * password and a role's names.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.CoreIdentity.Dtos
{
    /// <summary>
    /// Paging of the user list; each filter set narrows it.
    /// </summary>
    public class UserParam : PaginationParam
    {
        /// <summary>
        /// Matched as a substring of the name or the user name; null or blank leaves names
        /// unfiltered.
        /// </summary>
        public string? Name { get; set; }
        public int? UserType { get; set; }
        public int? EmployeeCode { get; set; }
        public bool? IsActive { get; set; }
    }

    public class UserDto
    {
        public int Id { get; set; }
        public int UserCode { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public int UserType { get; set; }
        public int? EmployeeCode { get; set; }
        /// <summary>
        /// Filled from the linked employee by the mapping profile; null when none is linked.
        /// </summary>
        public string EmployeeName { get; set; }
        public bool IsActive { get; set; }
    }

    public class UserEditDto
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public int UserType { get; set; }
        public int? EmployeeCode { get; set; }
        public bool IsActive { get; set; }
    }

    public class PaaswordDto
    {
        /// <summary>
        /// Passed to ResetPasswordAsync, where Identity's password validators check it.
        /// </summary>
        public string Password { get; set; }
    }

    public class RoleRegisterDto
    {
        public string Name { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
    }
}
