/*
 * Extends the shared generic entity contract for EmployeeHoliday, filtered by EmployeeHolidayParam
 * rather than plain paging, and adds one async employee lookup.
 */
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.IBusiness.Job;

public interface IEmployeeHolidayBL : IEntitiesBusinessCommon<EmployeeHoliday, EmployeeHolidayGetDto, EmployeeHolidayEditDto, EmployeeHolidayParam> 
{
    Task<GeneralResponse> GetEmployeeLookup();
}
