/*
 * Read-only view of the signed-in user: whether they are authenticated, their identity and
 * organisation IDs, language, and claim and role lookups. Most IDs are nullable. BranchId is an
 * array, so a user can hold several branches.
 */
using Cyvato.Soldaro.Core.Enums;
using System.Security.Claims;

namespace Cyvato.Soldaro.Core.Common.Interface;
public interface ICurrentUser
{
    bool IsAuthenticated { get; }

    int? Id { get; }
    int? TeamCode { get; }

    string UserName { get; }

    string RemoteIpAddress { get; }

    string Name { get; }
    string Lang { get; }
    bool IsArabic { get; }
    string Email { get; }
    int? AccountId { get; }

    int? EmployeeId { get; }
    int? Positionid { get; }
    int? StoreId { get; }
    int? JobId { get; }
    int[] BranchId { get; }
    UserType? UserType { get; }

    Claim[] FindClaims(string claimType);
    Claim[] GetAllClaims();

    bool IsInRole(string roleName);
}
