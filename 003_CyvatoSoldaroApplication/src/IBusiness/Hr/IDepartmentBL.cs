/*
 * Extends the shared generic entity contract for Department with its DTO, edit DTO and parameter
 * types, and adds registration, lookups and an organisational-structure query.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Hr;

public interface IDepartmentBL : IEntitiesBusinessCommon<Department, DepartmentDto, EditDepartmentDto, DepartmentParam>
{
    /// <summary>
    /// Synchronous registration that takes the edit DTO and returns the response without a Task.
    /// </summary>
    GeneralResponse Register(EditDepartmentDto TRegister);
    Task<GeneralResponse> DepartmentLookUps();
    Task<GeneralResponse> GetOrganizationalStructureAsync(); 
}
