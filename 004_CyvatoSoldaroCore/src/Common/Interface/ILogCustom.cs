/*
 * Audit logging contract: login, signup and logout outcomes, audit records, typed entries with an
 * operation kind and old and new values, application start and stop, and global errors with a
 * status code.
 */
using Cyvato.Soldaro.Core.Enums;


namespace Cyvato.Soldaro.Core.Common.Interface;

public interface ILogCustom
{
    void LogInSuccess(string UserName);
    void SignUpSuccess(string UserName);
    void LogInFail(string UserName, string password);
    void LogOutSuccess(string UserName, string controllerName, string actionName);
    void Info(Identity.Management.Audit audit);

    void Info<T>(string key, object queryString, AuditType State = AuditType.get, object oldValues = null, object newValues = null);

    void AppStartClose(string masg, bool IsStart);

    void GlobalError(string masg, int statusCode);
}
