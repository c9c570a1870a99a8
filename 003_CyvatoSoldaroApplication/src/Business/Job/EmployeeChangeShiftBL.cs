/*
 * Serves employee shift-change records through the generic entity base class, which is handed the
 * shift-change repository from the unit of work. It adds a lookup that feeds pickers with
 * employees and shifts, which is why the unit of work is also kept: the lookup reaches the
 * employee and shift repositories through it.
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
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.Business.Job;

public class EmployeeChangeShiftBL :
    EntitiesBusinessCommon<EmployeeChangeShift, EmployeeChangeShiftGetDto, EmployeeChangeShiftEditDto, PaginationParam
    >, IEmployeeChangeShiftBL
{

    readonly private ICommonUOW _commonUOW;


    public EmployeeChangeShiftBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom LogCustom
       , IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService
    ) : base(commonUOW.EmployeeChangeShiftRepo, mapper, accssor, LogCustom, localizer, iRepositoryMessage, iClockService)
    {
        _commonUOW = commonUOW;
    }
    public async Task<GeneralResponse> GetEmployeeChangeShiftLookup()
    {
        // Only active, non-deleted employees are listed, and each entry's id is the employee code
        // rather than the row key, so selections carry codes.
        var employee = await _commonUOW.EmployeeRepo.GetAll(a => a.IsActive
        && !a.IsDeleted).Select(a => new { id = a.EmployeeCode, name = a.EmployeeName }).ToListAsync();

        var shifts = await _commonUOW.ShiftRepo.GetAll(a => a.IsActive
        && !a.IsDeleted).Select(a => new { id = a.Id, name = a.Name }).ToListAsync();

        // Both lists come back together under shifts and employee, with an empty message and
        // status 200.
        return _iGeneralResponseMessageService.SuccessMessage(new { shifts, employee }, "", 200);
    }
}
