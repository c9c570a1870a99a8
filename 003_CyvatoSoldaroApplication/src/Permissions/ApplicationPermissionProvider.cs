/*
 * Registers application permissions through the ERP permission provider it is given, starting with
 * the basic-data module.
 */
using Cyvato.Soldaro.Infrastructure.Services.Permission;

namespace Cyvato.Soldaro.Application.Permissions;

public class ApplicationPermissionProvider : IApplicationPermissionProvider
{
    private readonly IERPPermissionProvider _iERPPerPro;

    /// <summary>
    /// Module key for basic-data permissions.
    /// </summary>
    public const string BasicDataModule = "basicData";


    public ApplicationPermissionProvider(IERPPermissionProvider IERPPermissionProvider)
    {
        _iERPPerPro = IERPPermissionProvider;
    }

    public void AddPermissions()
    {
        SetBasicDataModule();

    }




    #region Private Methods

    private void SetBasicDataModule()
    {


    }

    #endregion


}
