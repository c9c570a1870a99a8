/*
 * Handles employee records for the lookup layer: it reads one employee or a page of them,
 * registers and edits them, and serves drop-down and reference lists. Reads and writes go through
 * the repository taken from the unit of work. AutoMapper converts between the entity and its DTOs,
 * and the response message service wraps each result with localized text. Paged reads build a
 * query, narrow it with Filter, order it with Sort and only then project it, so all three steps
 * stay part of one query. Registering and editing both refuse a position already held by another
 * employee.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.IBusiness.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Core.Common.Dto;

namespace Cyvato.Soldaro.Application.Business.Lookup
{
    /// <summary>
    /// Supplies employee-specific overrides to the generic lookup base, which is closed over the
    /// employee entity, its read DTO, its edit DTO and the employee filter parameters.
    /// </summary>
    public class EmployeeBL : LookUpBusinessCommon<TbEmployee, EmployeeDto, EmployeeEditDto, EmployeeParam>, IEmployeeBL
    {
        /// <summary>
        /// Unit of work kept for repositories beyond the employee one, such as the city repository
        /// used in GetEmployeeLookup.
        /// </summary>
        private readonly ICommonUOW _commonUOW;

        /// <summary>
        /// The employee repository from the unit of work goes to the base constructor along with
        /// the mapper, messages, localizer, user and clock.
        /// </summary>
        public EmployeeBL(ICommonUOW commonUOW, IMapper mapper, IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer, ICurrentUser currentUser, IClockService clockService) : base(commonUOW.EmployeeRepo, mapper, responseMessageService, localizer, currentUser, clockService)
        {
            _commonUOW = commonUOW;
        }

        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // Looks the employee up by EmployeeCode, skips soft-deleted rows, and eager-loads the
            // store, day-off and sales-city navigations so the mapped DTO can include them.
            var user = await _repo.GetByIdAsync(e=>e.EmployeeCode==id && !e.IsDeleted, new System.Linq.Expressions.Expression<Func<TbEmployee, object>>[]
            {
                s=>s.Store,
                w=>w.EmployeeDayOff,
                s=>s.EmployeeSalesCities,
            });
            if (user == null)
            {
                // A missing or deleted employee is reported with status 400 and the localized
                // notfound text.
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
            var entityMap = _mapper.Map<EmployeeDto>(user);
            return _iGeneralResponseMessageService.SuccessMessage(entityMap, "", 200);
        }

        public override GeneralResponse RegisterLookupNoAsync(EmployeeEditDto TRegister)
        {
            TbEmployee user = _mapper.Map<TbEmployee>(TRegister);
            // A position may belong to only one employee; a null PositionId skips the check, so
            // any number of employees may have no position.
            if (TRegister.PositionId!=null && _repo.GetAll().Any(e=>e.PositionId==TRegister.PositionId))
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["Common_PositionAlreadyAssigned"], 400);
            }
            // The next code and the register audit fields are set on the mapped entity before it
            // is added; both helpers take the entity by ref.
            SetNextCode(ref user);
            LogRowRegister(ref user);
            _repo.Add(user);
            _repo.SaveAll(false);
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"], "", 200);
        }

        public override async Task<GeneralResponse> Edit(int id, EmployeeEditDto entityEdit)
        {
            // Day-off and sales-city collections are loaded with the entity so they are present
            // when the edit DTO is mapped onto it.
            var entity = await _repo.GetAll(a=>a.EmployeeCode==id, a=>a.EmployeeDayOff, d=>d.EmployeeSalesCities).FirstOrDefaultAsync();
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
            // The employee being edited is excluded from the check: if employee 5 holds position
            // 3, saving 5 with position 3 passes, while saving employee 7 with position 3 is
            // rejected.
            if (entityEdit.PositionId!=null && _repo.GetAll().Any(e => e.EmployeeCode != id && e.PositionId == entityEdit.PositionId))
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["Common_PositionAlreadyAssigned"], 400);
            }
            // Maps onto the loaded instance instead of creating a new one, so its values are
            // overwritten in place before the edit audit fields are set.
            _mapper.Map(entityEdit,entity);
            LogRowEdit(ref entity);
            _repo.Update(entity);
            // The boolean from SaveAllAsync decides between the successedit and failedit messages.
            bool success = await _repo.SaveAllAsync(false);
            if (success)
            {
                return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"], "", 200);
            }
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["failedit"], 400);
        }


        public override async Task<GeneralResponsePagination> Get(EmployeeParam paginationParam)
        {
            // Only the day-off and store navigations are included for the list; sales cities are
            // not requested.
            var users = _repo.GetAll(e=>!e.IsDeleted,wd=>wd.EmployeeDayOff,s=>s.Store);
            Filter(ref users, paginationParam);
            Sort(ref users, paginationParam);
            // ProjectTo keeps the DTO mapping inside the query, so the filtered and sorted query
            // is handed to PagedList together with the page number and size.
            var list = await PagedList<EmployeeDto>.CreateAsync(_mapper.ProjectTo<EmployeeDto>(users), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(list, list.TotalItems, "DataFound", 200);
        }

        public virtual async Task<GeneralResponse> GetAllDropDown()
        {
            // Non-deleted employees are fully loaded, then reduced to code and name in memory; an
            // empty table yields an empty list with status 200.
            var entities = await _repo.GetAll().Where(e=>!e.IsDeleted).ToListAsync();
            List<BaseCodeListDto> saleRepDropDown = entities.Select(e=>new BaseCodeListDto { Code = e.EmployeeCode, Name = e.EmployeeName }).ToList();
            return _iGeneralResponseMessageService.SuccessMessage( saleRepDropDown, "", 200);
        }


        public override void Filter(ref IQueryable<TbEmployee> entities, EmployeeParam paginationParam)
        {
            // LinqKit starter seeded with true; each And call adds to the starter itself, so its
            // return value can be ignored.
            var predicateAnd = PredicateBuilder.New<TbEmployee>(true);

            predicateAnd.And(task => !task.IsDeleted);
            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                // The general search text matches either the name or the mobile number.
                predicateAnd.And(task => task.EmployeeName.Contains(paginationParam.FilterValue)||task.Mobile.Contains(paginationParam.FilterValue));
            }
            if (!string.IsNullOrEmpty(paginationParam.EmployeeName))
            {
                predicateAnd.And(task => task.EmployeeName.Contains(paginationParam.EmployeeName));
            }
            if (!string.IsNullOrEmpty(paginationParam.EmployeeGroupName))
            {
                // Group is matched through its string form here, so a text fragment is searched
                // for, unlike the exact EmployeeGroup comparison below.
                predicateAnd.And(task => task.EmployeeGroup.ToString().Contains(paginationParam.EmployeeGroupName));
            }

            if (!string.IsNullOrEmpty(paginationParam.StorenameAr))
            {
                predicateAnd.And(task => task.Store.NameAr.ToString().Contains(paginationParam.StorenameAr));
            }
            if (!string.IsNullOrEmpty(paginationParam.StorenameEn))
            {
                predicateAnd.And(task => task.Store.NameEn.ToString().Contains(paginationParam.StorenameEn));
            }
            if (!string.IsNullOrEmpty(paginationParam.Mobile))
            {
                predicateAnd.And(task => task.Mobile.Contains(paginationParam.Mobile));
            }



            // Null, zero or negative type, group and position values leave those filters off; only
            // positive values narrow the result.
            if (paginationParam.EmployeeType!=null && paginationParam.EmployeeType>0)
            {
                predicateAnd.And(task => task.EmployeeType==paginationParam.EmployeeType);
            }
            if (paginationParam.EmployeeGroup != null && paginationParam.EmployeeGroup>0)
            {
                predicateAnd.And(task => task.EmployeeGroup==paginationParam.EmployeeGroup);
            }
            if (paginationParam.PositionId != null && paginationParam.PositionId > 0)
            {
                predicateAnd.And(task => task.PositionId == paginationParam.PositionId);
            }
            // Active is three-state: null returns both, true only active and false only inactive
            // employees.
            if (paginationParam.Active!=null)
            {
                predicateAnd.And(task => task.IsActive == paginationParam.Active);
            }
            entities = entities.Where(predicateAnd);
        }

        public GeneralResponse GetEmployeeLookup()
        {
            // Enum lists for user types and week days are built in memory and returned with the
            // non-deleted cities, each city shaped as Id and Name.
            var types = CommonExtenion.GetEnumList<UserType>();
            var weekDays = CommonExtenion.GetEnumList<Core.Entities.Hr.WeekDay>();
            var cities = _commonUOW.CityRepo.GetAll().Where(e => !e.IsDeleted).Select(e => new { Id = e.CityCode, Name = e.CityName }).ToList();
            // The anonymous object carries the three lists under the names cities, weekDays and
            // types.
            var listObj=new { cities , weekDays , types };

            return _iGeneralResponseMessageService.SuccessMessage(listObj, "", 200);
        }
        public async Task<GeneralResponse> GetAllByType(UserType type)
        {
            // Returns id and name of the non-deleted employees whose EmployeeGroup equals the
            // given UserType, shaped inside the query.
            var empsByType = await _commonUOW.EmployeeRepo.GetAll(a=>!a.IsDeleted && a.EmployeeGroup==type).Select(e=> new { id= e.EmployeeCode,name=e.EmployeeName}).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(empsByType, "", 200);
        }
    }
}
