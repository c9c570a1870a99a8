/*
 * Manages HR positions on a generic entity business base, keeping each department's
 * head-of-department id in step with which position is flagged as head. Register and Edit first
 * check that the department exists and that no other non-deleted position in it is already head,
 * then save and set or clear Department.HeadOfDepartmentId. The read methods take queries from the
 * position repository, narrow them with Filter and Sort or a fixed condition, and shape the
 * results into DTOs or anonymous lists. GetManagementChainAsync climbs parent departments,
 * collecting the head position of each one.
 */
using Application.IBusiness.Common;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public class PositionBL : EntitiesBusinessCommon<Position, PositionDto, EditPositionDto, PositionParam>, IPositionBL
    {
        /// <summary>
        /// Unit of work that supplies both the position and the department repositories; the base
        /// class gets only PositionRepo.
        /// </summary>
        private readonly ICommonUOW _commonUOW;

        public PositionBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) : base(commonUOW.PositionRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
        }

        public GeneralResponse Register(EditPositionDto TRegister)
        {
            var role = _mapper.Map<Position>(TRegister);

            var department = _commonUOW.DepartmentRepo.GetById(role.DepartmentId);

            if (department == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["DepartmentNotFound"], 400, null);
            }

            // The head check skips positions marked deleted, and skips a row whose id equals the
            // mapped position's id.
            if (role.IsHead == true)
            {
                var departmentHead = _commonUOW.PositionRepo.GetAll().Any(p => p.DepartmentId == role.DepartmentId && p.IsHead && !p.IsDeleted && p.Id != role.Id);
                if (departmentHead)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["DepartmentHeadAlreadyExists"], 400, null);
                }
            }

            LogRowRegister(ref role);
            _commonUOW.PositionRepo.Add(role);
            _commonUOW.PositionRepo.SaveAll();

            // Runs after SaveAll, so the department is pointed at the id of the position just
            // saved. The department gets its own SaveAll, separate from the position's.
            if (role.IsHead == true)
            {
                    department.HeadOfDepartmentId = role.Id;
                    _commonUOW.DepartmentRepo.Update(department);
                _commonUOW.DepartmentRepo.SaveAll();
            }

            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"]);
        }

        public override async Task<GeneralResponse> Edit(int id, EditPositionDto entityEdit)
        {
            Position? entity = await _repo.GetByIdAsync(id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400, null);
            }

            // The department loaded here is the one the position belongs to before the edit, not
            // one named in entityEdit.
            Department? department = await _commonUOW.DepartmentRepo.GetByIdAsync(entity.DepartmentId);
            if (department == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["DepartmentNotFound"], 400, null);
            }

            if (entityEdit.IsHead == true)
            {
                // Excluding the position's own id lets a position that is already head be saved
                // again as head without tripping the check.
                var departmentHead = await _commonUOW.PositionRepo.GetAll().AnyAsync(
                     p => p.DepartmentId == entity.DepartmentId && p.IsHead == true && !p.IsDeleted && p.Id != id);
                if (departmentHead)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["DepartmentHeadAlreadyExists"], 400, null);
                }
                department.HeadOfDepartmentId = id;
                _commonUOW.DepartmentRepo.Update(department);
            }
            else if (entityEdit.IsHead == false && department.HeadOfDepartmentId == id)
            {
               
                    department.HeadOfDepartmentId = null;
                    _commonUOW.DepartmentRepo.Update(department);

            }

            // Mapping copies entityEdit onto the loaded entity, so the flag checks above ran
            // against the incoming DTO rather than the stored row.
            Position finalEntity = _mapper.Map(entityEdit, entity);



            LogRowEdit(ref finalEntity);
           
                _repo.Update(finalEntity);
                // This is the only save in Edit. The department updates made above are written
                // here along with the position, not before.
                await _commonUOW.SaveAllAsync();

            
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"]);
        }

        public override async
        Task<GeneralResponsePagination> Get(PositionParam paginationParam)
        {

            // Starts from non-deleted positions and brings in PositionName, which the name filters
            // and the DTO projection read.
            IQueryable<Position> entities = _repo.GetAll(a => !a.IsDeleted,
                p => p.PositionName);

            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);

            // Projection and paging run on the filtered, sorted query, and TotalItems from the
            // page result is passed on as the overall count.
            var data = await PagedList<PositionDto>.CreateAsync(_mapper.ProjectTo<PositionDto>(entities), paginationParam.PageNumber, paginationParam.PageSize);

            return _iGeneralResponseMessageService.SuccessMessagePagination(data, data.TotalItems, "DataFound", 200);

        }


        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // Unlike Get, there is no IsDeleted condition here, so a soft-deleted position is
            // still returned by id.
            IQueryable<Position> position = _repo.GetAll(a => a.Id == id,
                p => p.PositionName).AsNoTracking();

            PositionDto? finaldata = await _mapper.ProjectTo<PositionDto>(position).FirstOrDefaultAsync();

            if (finaldata == null)
            {
                // Missing positions are reported with status 400, not 404.
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400, null);
            }
            else
            {
                return _iGeneralResponseMessageService.SuccessMessage(finaldata);
            }
        }

        public async Task<GeneralResponse> GetManagementChainAsync(int positionId)
        {
            List<ManagementChainDto> chain = new();
            try
            {
                int order = 1;

                // Loads the starting position with the department and its parent department. Only
                // the parent's id is read later.
                Position? position = await _commonUOW.PositionRepo.GetAll()
                        .Include(p => p.PositionName)
                        .Include(p => p.Employee)
                        .Include(p => p.Department)
                        .ThenInclude(d => d.ParentDepartment)
                        .FirstOrDefaultAsync(p => p.Id == positionId);

                while (position != null && position.Department != null)
                {
                    // The chain only grows through head positions. If the starting position is not
                    // head, the result is an empty list with Success true.
                    if (!position.IsHead)
                        break;

                    // Order counts up from 1. EmployeeId takes the employee code, or 0 when no
                    // employee is attached.
                    chain.Add(new ManagementChainDto
                    {
                        NameAr = position.PositionName.NameAr,
                        NameEn = position.PositionName.NameEn,
                        PositionId = position.Id,
                        EmployeeId = position.Employee?.EmployeeCode ?? 0,
                        Order = order++
                    });

                    // Stepping stops at a top-level department. Example: a head of C whose parent
                    // is B, whose parent is A with no parent, gives three entries ordered 1, 2, 3.
                    int? parentDepartmentId = position.Department.ParentDepartmentId;
                    if (parentDepartmentId == null)
                        break;

                    // Moves to the non-deleted head of the parent department. If that department
                    // has no head, position becomes null and the loop ends.
                    position = await _commonUOW.PositionRepo
                        .GetAll(p => p.DepartmentId == parentDepartmentId.Value && p.IsHead && !p.IsDeleted, p => p.Department, d => d.PositionName, e => e.Employee)
                        .FirstOrDefaultAsync();
                }

                return new GeneralResponse
                {
                    Success = true,
                    Message = "Management chain retrieved successfully.",
                    Data = chain
                };
            }
            catch (Exception)
            {
                // Any exception is dropped and yields Success false with no Data. Unlike the other
                // methods, both messages here are fixed English text, not localized.
                return new GeneralResponse
                {
                    Success = false,
                    Message = "Failed to retrieve management chain.",
                };
            }
        }

        #region Filter

        public override void Filter(ref IQueryable<Position> entities, PositionParam paginationParam)
        {
            // The predicate starts as true and each supplied criterion is ANDed onto it. With no
            // criteria set, only the not-deleted condition applies.
            ExpressionStarter<Position> predicate = PredicateBuilder.New<Position>(true);
            predicate.And(task => task.IsDeleted == false);


            if (!string.IsNullOrWhiteSpace(paginationParam.PositionNameIdNameEn))
            {
                // A substring match on the English position name. Null, empty or whitespace-only
                // input adds no condition.
                predicate.And(task => task.PositionName.NameEn.Contains(paginationParam.PositionNameIdNameEn));
            }

            if (!string.IsNullOrWhiteSpace(paginationParam.PositionNameIdNameAr))
            {
                predicate.And(task => task.PositionName.NameAr.Contains(paginationParam.PositionNameIdNameAr));
            }

            if (paginationParam.IsHead.HasValue)
            {
                // Only applied when IsHead has a value, so a null IsHead returns heads and
                // non-heads alike.
                predicate.And(task => task.IsHead == paginationParam.IsHead.Value);
            }

            if (paginationParam.DepartmentId.HasValue)
            {
                predicate.And(task => task.DepartmentId == paginationParam.DepartmentId.Value);
            }

            entities = entities.Where(predicate);
        }

        #endregion

        public async Task<GeneralResponse> Positions()
        {
            // Builds a selection list of every non-deleted position. name joins the id, the Arabic
            // position name and the Arabic department name with " , ", and Code joins the id with
            // the employee's code.
            var departments = await
            _commonUOW.PositionRepo.GetAll(a => !a.IsDeleted,d=>d.Department,e=>e.Employee,p=>p.PositionName)
                 .Select(a => new
                 {
                     Id = a.Id,
                     name = a.Id + " , " + a.PositionName.NameAr + " , " + a.Department.NameAr,
                     display = a.PositionName.NameEn + " , " + a.PositionName.NameAr + " , " + a.Department.NameEn,
                     Code = a.Id +" , "+ a.Employee.EmployeeCode
                 }).ToListAsync();
            GeneralResponse gen = _iGeneralResponseMessageService.SuccessMessage(departments);
            return gen;
        }



        public GeneralResponse PositionHeads()
        {
            // Same shape as Positions but limited to head positions and run synchronously. Here
            // Code joins the position id with the department id rather than an employee code.
            var departments = 
            _commonUOW.PositionRepo.GetAll(a => !a.IsDeleted && a.IsHead, d => d.Department, p => p.PositionName, e => e.Employee)
                .Select(a => new
                {
                    Id = a.Id,
                    name = a.Id + " , " + a.PositionName.NameAr + " , " + a.Department.NameAr,
                    display = a.PositionName.NameEn + " , " + a.PositionName.NameAr + " , " + a.Department.NameEn,
                    Code = a.Id + " , " + a.DepartmentId
                }).ToList();
            GeneralResponse gen = _iGeneralResponseMessageService.SuccessMessage(departments);
            return gen;
        }


    }
}
