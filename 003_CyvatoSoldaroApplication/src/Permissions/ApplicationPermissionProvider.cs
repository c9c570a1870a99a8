using Cyvato.Soldaro.Core.Constants.Permission;
using Cyvato.Soldaro.Core.Dtos.Security;
using Cyvato.Soldaro.Core.Helpers;
using Cyvato.Soldaro.Infrastructure.Services.Permission;

namespace Cyvato.Soldaro.Application.Permissions;

public class ApplicationPermissionProvider : IApplicationPermissionProvider
{
    private readonly IERPPermissionProvider _iERPPerPro;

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
