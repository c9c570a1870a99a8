/*
 * Records audit events. The named helpers for login, sign-up, logout, start, close and errors each
 * build an Audit and pass it to Info, as does the generic Info<T>. RepositoryApp calls Info
 * directly after its saves. Info fills missing user and address fields from the current request,
 * writes an information line to the logger, and saves the row at once in AppHelperContext.
 */
using System.Security.Claims;
using System.Text.Json;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Core.Identity.Management;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Cyvato.Soldaro.Infrastructure.Services.Common
{
    /// <summary>
    /// Writes audit rows to AppHelperContext, stamped with the signed-in user and address when the
    /// call comes from a request, and mirrors them to the application log.
    /// </summary>
    public class LogCustom : ILogCustom
    {
        private readonly AppHelperContext _helperContext;
        private readonly IHttpContextAccessor _accessor;
        private readonly ILogger<LogCustom> _logger;

        public LogCustom(AppHelperContext helperContext, IHttpContextAccessor accessor, ILogger<LogCustom> logger)
        {
            _helperContext = helperContext;
            _accessor = accessor;
            _logger = logger;
        }

        public void LogInSuccess(string UserName) => Write(AuditType.login, UserName, "login succeeded");

        public void SignUpSuccess(string UserName) => Write(AuditType.signUp, UserName, "sign-up succeeded");

        /// <summary>
        /// Only the user name is recorded; the password argument is neither stored nor logged.
        /// </summary>
        public void LogInFail(string UserName, string password) => Write(AuditType.login, UserName, "login failed");

        public void LogOutSuccess(string UserName, string controllerName, string actionName)
            => Write(AuditType.logout, UserName, $"{controllerName}/{actionName}");

        public void Info(Audit audit)
        {
            var http = _accessor.HttpContext;
            // The ??= operator keeps values the caller already set. Outside a request HttpContext
            // is null, so these fields stay null.
            audit.UserId ??= http?.User.FindFirstValue(ClaimTypes.NameIdentifier);
            audit.UserName ??= http?.User.FindFirstValue(ClaimTypes.Name);
            audit.IpAddress ??= http?.Connection.RemoteIpAddress?.ToString();
            // The time is the local server time, not UTC, unless the caller set one.
            if (audit.DateTime == default)
                audit.DateTime = DateTime.Now;
            _logger.LogInformation("{Type} {Table} {Key} {Message}", audit.Type, audit.TableName, audit.PrimaryKey, audit.Message);
            _helperContext.Audits.Add(audit);
            // Each call saves on its own, so every audit row is a separate round trip. A failure
            // here throws back to a RepositoryApp caller whose data is already saved.
            _helperContext.SaveChanges();
        }

        public void Info<T>(string key, object queryString, AuditType State = AuditType.get, object oldValues = null, object newValues = null)
        {
            Info(new Audit
            {
                Type = State,
                TableName = typeof(T).Name,
                PrimaryKey = key,
                Message = queryString == null ? null : JsonSerializer.Serialize(queryString),
                OldValues = oldValues == null ? null : JsonSerializer.Serialize(oldValues),
                NewValues = newValues == null ? null : JsonSerializer.Serialize(newValues),
            });
        }

        public void AppStartClose(string masg, bool IsStart) => Write(IsStart ? AuditType.appStart : AuditType.appClose, null, masg);

        public void GlobalError(string masg, int statusCode)
        {
            _logger.LogError("{StatusCode} {Message}", statusCode, masg);
            // The error is logged at Error level, then again at Information level through Info
            // along with its audit row.
            Write(AuditType.None, null, $"{statusCode}: {masg}");
        }

        private void Write(AuditType type, string userName, string message)
            => Info(new Audit { Type = type, UserName = userName, Message = message });
    }
}
