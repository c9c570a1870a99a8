/*
 * Extends the shared generic entity contract for Shift with plain paging, and adds calls that
 * toggle activity, list shifts and attach or detach work times and users.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.ShiftDto;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Job;

public interface IShiftBL : IEntitiesBusinessCommon<Shift, GetShiftDto, AddShiftDto, PaginationParam>
{
    GeneralResponse GetAllShifts();
    Task<GeneralResponse> UpdateActive(int id);
    Task<GeneralResponse> ShiftLookUp();
    /// <summary>
    /// Adding and removing a work time both take AddShiftTimeWorkDto, so one DTO shape identifies
    /// the time in both directions.
    /// </summary>
    Task<GeneralResponse> AddShiftTimeAsync(AddShiftTimeWorkDto dto);
    
    Task<GeneralResponse> AddShiftUserAsync(AddShiftUserDto dto);
    /// <summary>
    /// Removal takes the same AddShiftUserDto used to add a user, not a bare id.
    /// </summary>
    Task<GeneralResponse> DeleteuserFromShiftById(AddShiftUserDto dto);
    Task<GeneralResponse> DeleteTimeFromShiftById(AddShiftTimeWorkDto dto);
}
