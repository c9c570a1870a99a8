/*
 * Extends the shared generic entity contract for EmployeeChangeShift and uses plain
 * PaginationParam as its parameter type, so no dedicated filter type exists; adds one async
 * lookup.
 */
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.IBusiness.Job;

public interface IEmployeeChangeShiftBL : IEntitiesBusinessCommon<EmployeeChangeShift, EmployeeChangeShiftGetDto, EmployeeChangeShiftEditDto, PaginationParam> 
{
    Task<GeneralResponse> GetEmployeeChangeShiftLookup();
}
