/*
 * Serves employee holiday records through the generic entity base class, which works on the
 * holiday repository taken from the unit of work. The Filter override narrows holiday queries by
 * employee name and date range, and a lookup lists employees for selection.
 */
using Core.Common;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Application.Common.Pagination;

using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.IBusiness.Common;
using AutoMapper;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.Business.Job;

public class EmployeeHolidayBL :
    EntitiesBusinessCommon<EmployeeHoliday, EmployeeHolidayGetDto, EmployeeHolidayEditDto, EmployeeHolidayParam
    >, IEmployeeHolidayBL
{

    readonly private ICommonUOW _commonUOW;


    public EmployeeHolidayBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom LogCustom
       , IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService
    ) : base(commonUOW.EmployeeHolidayRepo, mapper, accssor, LogCustom, localizer, iRepositoryMessage, iClockService) 
    {
        _commonUOW =commonUOW;
    }

    public async Task<GeneralResponse> GetEmployeeLookup()
    {
        // Unlike the active-only shift-change lookup, this keeps inactive employees and drops only
        // deleted ones, and ids are employee codes.
        var EmployeeList = await _commonUOW.EmployeeRepo.GetAll(a => !a.IsDeleted).Select(a => new { id = a.EmployeeCode, name = a.EmployeeName }).ToListAsync();

        return _iGeneralResponseMessageService.SuccessMessage(new { EmployeeList }, "", 200);
    }

    public override void Filter(ref IQueryable<EmployeeHoliday> entities, EmployeeHolidayParam paginationParam)
    {
        // Seeded with true so that, with no other condition, every non-deleted row passes; each
        // And below adds to this starter.
        var predicate = PredicateBuilder.New<EmployeeHoliday>(true);
        predicate.And(task => !task.IsDeleted);

        if (!string.IsNullOrEmpty(paginationParam.FilterValue))
        {
            predicate.And(task => task.Employee.EmployeeName.Contains(paginationParam.FilterValue));
        }

        if (paginationParam.DateFrom.HasValue)
        {
            // Both bounds compare calendar days only, so a holiday starting late on the requested
            // first day still matches. Together the two checks keep only holidays lying wholly
            // inside the range.
            predicate.And(task => task.DateFrom.Date >= paginationParam.DateFrom.Value.Date);
        }

        if (paginationParam.DateTo.HasValue)
        {
            predicate.And(task => task.DateTo.Date <= paginationParam.DateTo.Value.Date);
        }

        // The query is replaced through ref, so the caller's query carries the filter.
        entities = entities.Where(predicate);
    }
}
