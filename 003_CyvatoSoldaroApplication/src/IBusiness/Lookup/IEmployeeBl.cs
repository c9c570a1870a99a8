/*
 * Builds on the generic lookup contract for TbEmployee, filtered by EmployeeParam, and adds
 * lookup, drop-down and by-type queries.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Enums;

namespace Cyvato.Soldaro.Application.IBusiness.Lookup;

public interface IEmployeeBL : ILookUpBusinessCommon<TbEmployee,
                                                     EmployeeDto,
                                                     EmployeeEditDto,
                                                     EmployeeParam>

{
    /// <summary>
    /// Synchronous, whereas the drop-down call below is async.
    /// </summary>
    GeneralResponse GetEmployeeLookup();
    Task<GeneralResponse> GetAllDropDown();
    /// <summary>
    /// Filters employees by a single UserType enum value.
    /// </summary>
    Task<GeneralResponse> GetAllByType(UserType type);
}
