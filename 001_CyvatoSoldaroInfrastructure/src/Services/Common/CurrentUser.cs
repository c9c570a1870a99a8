using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Enums;
using Microsoft.AspNetCore.Http;
using System.Security.Claims;

namespace Cyvato.Soldaro.Infrastructure.Services.Common
{
    public class CurrentUser : ICurrentUser
    {
        protected readonly IHttpContextAccessor _principalAccessor;

        private static readonly Claim[] EmptyClaimsArray = Array.Empty<Claim>();

        public virtual bool IsAuthenticated => Id.HasValue;


        public virtual string RemoteIpAddress
        {
            get { return _principalAccessor.HttpContext.Connection.RemoteIpAddress?.ToString(); }
        }

        public virtual string UserName
        {
            get { return _principalAccessor.HttpContext.User.FindFirstValue(ClaimTypes.Name); }
        }
        public virtual string Name
        {
            get { return _principalAccessor.HttpContext.User.FindFirstValue(ClaimTypes.Surname); }
        }
        public virtual string Email
        {
            get { return _principalAccessor.HttpContext.User.FindFirstValue(ClaimTypes.Email); }
        }

        public virtual string Lang
        {
            get
            {
                return Thread.CurrentThread.CurrentCulture.Name;
            }
        }

        public virtual bool IsArabic
        {
            get { return Thread.CurrentThread.CurrentCulture.Name == "ar" ? true : false; }
        }
        public virtual int? AccountId
        {
            get
            {
                if (int.TryParse(_principalAccessor.HttpContext.User.FindFirstValue("AccountId"), out var result))
                {
                    return result;
                }
                return null;
            }
        }

        public virtual int? EmployeeId
        {
            get
            {
                if (int.TryParse(_principalAccessor.HttpContext.User.FindFirstValue("EmployeeId"), out var result))
                {
                    return result;
                }
                return null;
            }
        }

        public virtual int? Positionid => IntClaim("PositionId");
        public virtual int? StoreId => IntClaim("StoreId");
        public virtual int? JobId => IntClaim("JobId");

        private int? IntClaim(string claimType)
            => int.TryParse(_principalAccessor.HttpContext.User.FindFirstValue(claimType), out var result) ? result : null;

        public virtual int? TeamCode
        {
            get
            {
                if (int.TryParse(_principalAccessor.HttpContext.User.FindFirstValue("TeamCode"), out var result))
                {
                    return result;
                }
                return null;
            }
        }
        public virtual int? Id
        {
            get
            {
                if (int.TryParse(_principalAccessor.HttpContext.User.FindFirstValue(ClaimTypes.NameIdentifier), out var result))
                {
                    return result;
                }
                return null;
            }
        }
        public virtual int[] BranchId
        {
            get
            {
                if (_principalAccessor.HttpContext.Request.Headers.TryGetValue("BranchId", out var branchIds))
                {
                    var branchIdsArray = branchIds.ToString().Split(',').Select(int.Parse).ToArray();

                    return branchIdsArray;
                }

                return Array.Empty<int>();
            }
        }
        public virtual UserType? UserType
        {
            get
            {
                if (Enum.TryParse(_principalAccessor.HttpContext.User.FindFirstValue("Type"), out UserType type))
                {
                    return type;
                }
                return null;
            }
        }

        public CurrentUser(IHttpContextAccessor principalAccessor)
        {
            _principalAccessor = principalAccessor;
        }

        public virtual Claim FindClaim(string claimType)
        {
            return _principalAccessor.HttpContext.User.Claims.FirstOrDefault(c => c.Type == claimType);
        }

        public virtual Claim[] FindClaims(string claimType)
        {
            return _principalAccessor.HttpContext.User.Claims?.Where(c => c.Type == claimType).ToArray() ?? EmptyClaimsArray;
        }

        public virtual Claim[] GetAllClaims()
        {
            return _principalAccessor.HttpContext.User.Claims?.ToArray() ?? EmptyClaimsArray;
        }

        public virtual bool IsInRole(string roleName)
        {
            return FindClaims("Role").Any(c => c.Value == roleName);
        }
    }
}
