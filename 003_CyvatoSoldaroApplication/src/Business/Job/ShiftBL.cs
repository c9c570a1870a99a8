/*
 * Serves shift records and the link rows that tie a shift to work times and to employees. Reads
 * and edits of the shift itself go through the inherited shift repository (_repo), while link
 * rows, work times and employees are reached through the unit of work kept in _commonUOW. Each add
 * or delete method first checks its preconditions in order and returns a localized BadRequest
 * error at the first one that fails. Every write calls SaveAllAsync on the same repository it
 * changed. Get applies Filter and then Sort before paging, so the total count reflects the
 * filtered rows.
 */
using AutoMapper;
using Application.Common.Pagination;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Application.Dtos.ShiftDto;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.EntityFrameworkCore;
using static Cyvato.Soldaro.Core.Common.LocationLogReport.Enums;

namespace Cyvato.Soldaro.Application.Business.Job
{
    /// <summary>
    /// Base class behaviour is reused for create and delete, while reading, editing and filtering
    /// are overridden here.
    /// </summary>
    public class ShiftBL : EntitiesBusinessCommon<Shift, GetShiftDto, 
        AddShiftDto, PaginationParam>, IShiftBL
    {
        /// <summary>
        /// Gives access to repositories other than the shift repository, which the base class
        /// already holds as _repo.
        /// </summary>
        private readonly ICommonUOW _commonUOW;

        /// <summary>
        /// The base class receives commonUOW.ShiftRepo, so _repo and _commonUOW.ShiftRepo refer to
        /// the same shift repository.
        /// </summary>
        public ShiftBL(ICommonUOW commonUOW,
            IMapper mapper, ICurrentUser accssor, ILogCustom LogCustom,
            IStringLocalizerCustom localizer, IGeneralResponseMessageService
            iRepositoryMessage,IClockService iClockService)
            : base(commonUOW.ShiftRepo, mapper, accssor, 
                  LogCustom, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
        }

        public override async Task<GeneralResponsePagination> Get(PaginationParam paginationParam)
        {
            // The query stays deferred: filtering, sorting and paging are composed onto it, and it
            // only runs inside CreateAsync.
            var query = _repo.GetAll();
            Filter(ref query, paginationParam);
            Sort(ref query, paginationParam);
            // ProjectTo turns the mapping into part of the database query, so only the DTO columns
            // are read and the page is cut on the server.
            var data = await PagedList<GetShiftDto>.CreateAsync(
                _mapper.ProjectTo<GetShiftDto>(query), paginationParam.PageNumber,
                paginationParam.PageSize);

            return _iGeneralResponseMessageService.SuccessMessagePagination(data, data.TotalItems,
                "DataFound", StatusCode.Success);
        }

        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // Returns an anonymous shape rather than GetShiftDto, with each child collection
            // reduced to its id column, for example a shift with users 4 and 9 yields shiftUsers
            // [4, 9].
            var data = await _repo.GetAll(a => a.Id == id, a => a.ShiftUsers, s => s.ShiftTimeWorks)
                .AsNoTracking().Select(a => new
                {
                    id = a.Id,
                    name = a.Name,
                    sort = a.Sort,
                    isActive = a.IsActive,
                    maxTaskForEmployee = a.MaxTaskForEmployee,
                    shiftUsers = a.ShiftUsers.Select(a=>a.UserId),
                    shiftFollowers = a.ShiftFollowers.Select(a => a.FollowerId),
                    shiftTimeWorks = a.ShiftTimeWorks.Select(a => a.WorkTimeId),
                }).FirstOrDefaultAsync();

            // An id that matches no row gives BadRequest, not a not-found status.
            if (data is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                    StatusCode.BadRequest);
            }

            return _iGeneralResponseMessageService.SuccessMessage(data);
        }

        public override async Task<GeneralResponse> Edit(int id, AddShiftDto entityEdit)
        {
            // The child collections are loaded with tracking, so any changes the mapping makes to
            // them are seen by Update and SaveAllAsync.
            var data = await _repo.GetAll(a => a.Id == id, 
                a => a.ShiftTimeWorks,d=>d.ShiftUsers, d => d.ShiftFollowers)
                .FirstOrDefaultAsync();

            if (data is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                    StatusCode.BadRequest);
            }

            // Maps into the loaded entity instead of creating a new one, so fields the DTO does
            // not carry keep their stored values.
            var entity = _mapper.Map(entityEdit, data);

            // Sets the edit audit fields on the entity before it is saved.
            LogRowEdit(ref entity);

            _repo.Update(entity);
            await _repo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public async Task<GeneralResponse> AddShiftTimeAsync(AddShiftTimeWorkDto dto)
        {
            // The three checks run in a fixed order (shift exists, work time exists, pair not yet
            // linked), and only the first failure is reported.
            var existingShift = _repo.GetAll(s => s.Id == dto.ShiftId)
                                          .FirstOrDefault();
            if (existingShift is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(
                    _localizer["shiftNotFound"],
                    StatusCode.BadRequest);
            }

            // The DTO's WorkTimeId is matched against WorkTimeCode, and that same value is then
            // stored in the link row.
            var existingTimeWork = _commonUOW.WorkTimeRepo.GetAll(s => s.WorkTimeCode == dto.WorkTimeId)
                                 .FirstOrDefault();
            if (existingTimeWork is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(
                    _localizer["timeNotFound"],
                    StatusCode.BadRequest);
            }

            // Prevents a second link row for the same shift and work-time pair.
            var existingTimeWorkInShift = _commonUOW.ShiftTimeWorkRepo.GetAll()
                                          .FirstOrDefault(st => st.ShiftId==dto.ShiftId&&st.WorkTimeId==dto.WorkTimeId);
            if (existingTimeWorkInShift is not null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(
                    _localizer["workTimeAddedToThisShift"],
                    StatusCode.BadRequest);
            }


            ShiftTimeWork entity = new() { ShiftId = dto.ShiftId,WorkTimeId = dto.WorkTimeId };

            _commonUOW.ShiftTimeWorkRepo.Add(entity);
            await _commonUOW.ShiftTimeWorkRepo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public async Task<GeneralResponse> AddShiftUserAsync(AddShiftUserDto dto)
        {
            var existingShift = _repo.GetAll(s => s.Id == dto.ShiftId)
                                          .FirstOrDefault();
            if (existingShift is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(
                    _localizer["shiftNotFound"],
                    StatusCode.BadRequest);
            }

            // As with work times, the DTO's UserId is matched against EmployeeCode, and that value
            // becomes the link's UserId.
            var existingUser = _commonUOW.EmployeeRepo.GetAll(s => s.EmployeeCode == dto.UserId)
                                 .FirstOrDefault();

            if (existingUser is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(
                    _localizer["userNotFound"],
                    StatusCode.BadRequest);
            }

            // A user already linked to this shift is rejected, so each pair is stored at most
            // once.
            var existingUserInShift = _commonUOW.ShiftUserRepo.GetAll()
                                          .FirstOrDefault(st => st.ShiftId == dto.ShiftId && st.UserId == dto.UserId);
            if (existingUserInShift is not null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(
                    _localizer["userAlreadyAddedToThisShift"],
                    StatusCode.BadRequest);
            }

            ShiftUser entity = new() { ShiftId = dto.ShiftId, UserId = dto.UserId };

            _commonUOW.ShiftUserRepo.Add(entity);
            await _commonUOW.ShiftUserRepo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public GeneralResponse GetAllShifts()
        {
            // Without paging or filtering, every shift is returned, ordered oldest first by
            // CreationTime.
            var query = _repo.GetAll().AsNoTracking();

            query = query.OrderBy(d=>d.CreationTime);

            var result = _mapper.ProjectTo<GetShiftDto>(query);

            return _iGeneralResponseMessageService.SuccessMessage(result);
            
        }

        public async Task<GeneralResponse> DeleteTimeFromShiftById(AddShiftTimeWorkDto shiftTimeWork)
        {
            // The link is found by the shift and work-time pair, not by the DTO's own id, and only
            // the first match is removed.
            var data = _commonUOW.ShiftTimeWorkRepo.GetAll().FirstOrDefault(st=>st.ShiftId == shiftTimeWork.ShiftId&& st.WorkTimeId == shiftTimeWork.WorkTimeId);
            if (data is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                    StatusCode.BadRequest);
            }

            _commonUOW.ShiftTimeWorkRepo.Delete(data);
            await _commonUOW.ShiftTimeWorkRepo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public async Task<GeneralResponse> DeleteuserFromShiftById(AddShiftUserDto shiftUser)
        {
            // As with time links, the row is found by the shift and user pair.
            var data = _commonUOW.ShiftUserRepo.GetAll().FirstOrDefault(st => st.ShiftId == shiftUser.ShiftId && st.UserId == shiftUser.UserId);
            if (data is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                    StatusCode.BadRequest);
            }

            _commonUOW.ShiftUserRepo.Delete(data);
            await _commonUOW.ShiftUserRepo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public async Task<GeneralResponse> UpdateActive(int id)
        {
            var data = await _repo.GetAll(a => a.Id == id).FirstOrDefaultAsync();
            if (data is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                    StatusCode.BadRequest);
            }

            // Flips the flag instead of setting it, so calling this twice leaves the shift as it
            // was (true becomes false, then true again).
            data.IsActive = !data.IsActive;

            _repo.Update(data);
            await _repo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public override void Filter(ref IQueryable<Shift> entities, PaginationParam paginationParam)
        {
            // A null or empty FilterValue leaves the query unfiltered. Any other value keeps the
            // shifts whose Name contains it as a substring.
            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                entities = entities.Where(a => a.Name.Contains(paginationParam.FilterValue));
            }
        }

        public async Task<GeneralResponse> ShiftLookUp()
        {
            // Offers only work times that are active and not deleted, returned under the key
            // "forms" as id and name pairs keyed by WorkTimeCode.
            var foorLookup = await _commonUOW.WorkTimeRepo.GetAll(a => a.IsActive && !a.IsDeleted)
                .AsNoTracking()
                .Select(a => new
                {
                    id = a.WorkTimeCode,
                    name = a.WorkTime
                }).ToListAsync();


            // Employees are filtered only on IsDeleted, with no active check.
            var employee = await _commonUOW.EmployeeRepo.GetAll(a=>!a.IsDeleted)
                .AsNoTracking()
                .Select(a => new
                {
                    id = a.EmployeeCode,
                    name = a.EmployeeName
                }).ToListAsync();

            // Uses the same query as the employee list, so "teams" holds the same rows as
            // "employees".
            var teams = await _commonUOW.EmployeeRepo.GetAll(a => !a.IsDeleted)
               .AsNoTracking()
               .Select(a => new
               {
                   id = a.EmployeeCode,
                   name = a.EmployeeName
               }).ToListAsync();

            return _iGeneralResponseMessageService.SuccessMessage(new
            {
                forms = foorLookup,
                employees = employee,
                teams=teams
            });
        }
    }
}
