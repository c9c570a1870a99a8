/*
 * Declares one parameterless void method, AddPermissions, for implementing classes.
 */
namespace Cyvato.Soldaro.Application.Permissions;

public interface IApplicationPermissionProvider
{
    void AddPermissions();
}
