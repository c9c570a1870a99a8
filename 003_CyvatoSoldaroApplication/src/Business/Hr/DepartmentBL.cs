using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;
using System;
using System.Threading;
using Application.IBusiness.Common;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    /// <summary>
    /// Business logic class for managing departments.
    /// Inherits from EntitiesBusinessCommon to provide CRUD and department-specific business logic.
    /// </summary>
    public class DepartmentBL : EntitiesBusinessCommon<Department, DepartmentDto, EditDepartmentDto, DepartmentParam>, IDepartmentBL
    {  
        private readonly ICommonUOW _commonUOW;
        /// <summary>
        /// The context is used directly for the tree query, which needs filtered Include chains.
        /// </summary>
        private readonly AppDbContext _db;

        public DepartmentBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom logger, AppDbContext db,
            IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) :
            base(commonUOW.DepartmentRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
            _db = db;
        }

        /// <summary>
        /// Registers a new department based on the provided DTO.
        /// Overrides the base Register method to include additional logging and response handling.
        /// </summary>
        /// <param name="TRegister">DTO for department registration.</param>
        /// <returns>A standard response object indicating the operation result.</returns>
        public new GeneralResponse Register(EditDepartmentDto TRegister)
        {
            // Convert DTO to entity and log the registration
            var department = _mapper.Map<Department>(TRegister);
            // Stamps audit fields on the entity before it is added, so it must run before Add and
            // SaveAll.
            LogRowRegister(ref department);

            // Save department to the database
            _commonUOW.DepartmentRepo.Add(department);
            // Saves synchronously; any exception from the save propagates, since no failure
            // response is built here.
            _commonUOW.SaveAll();

            // Return success response
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"], string.Empty, 200);
        }

        /// <summary>
        /// Fetches paginated departments based on filter and sort criteria.
        /// Maps the results to DTOs for API response.
        /// </summary>
        /// <param name="paginationParam">Pagination and filter parameters for departments.</param>
        /// <returns>A paginated general response containing department DTOs.</returns>
        public override async Task<GeneralResponsePagination> Get(DepartmentParam paginationParam)
        {
            // Eagerly loads the parent and the head's position name because the DTO projection and
            // the name filters read them.
            var entities = _repo.GetAll(a => !a.IsDeleted, d => d.ParentDepartment, p => p.HeadOfDepartment.PositionName);

            // Filtering runs before sorting and paging so page counts reflect only matching rows.
            Filter(ref entities, paginationParam);

            Sort(ref entities, paginationParam);

            // Projection happens in the query, so only DTO columns are fetched for the requested
            // page.
            var list = await PagedList<DepartmentDto>.CreateAsync(_mapper.ProjectTo<DepartmentDto>(entities),
                (paginationParam).PageNumber, paginationParam.PageSize);

            return _iGeneralResponseMessageService.SuccessMessagePagination(list, list.TotalItems, "DataFound", 200);
        }

        /// <summary>
        /// Departments LookUps
        /// </summary>
        /// <returns></returns>
        public async Task<GeneralResponse> DepartmentLookUps()
        {
            // Unlike the client group lookup, inactive departments are included and both language
            // names are returned.
            var query = _commonUOW.DepartmentRepo.GetAll(a => !a.IsDeleted)
                .Select(a => new
                {
                    Id = a.Id,
                    NameEn = a.NameEn,
                    NameAr = a.NameAr
                });

            var DhepartmentLookup = await query.ToListAsync();

            // Return result
            return _iGeneralResponseMessageService.SuccessMessage(DhepartmentLookup, string.Empty, 200);
        }

        /// <summary>
        /// Retrieves the full hierarchical structure of departments, starting with the root departments
        /// (those without a parent department). Each department node includes its child departments.
        /// </summary>
        public async Task<GeneralResponse> GetOrganizationalStructureAsync()
        {
            // Find the root department (department with ParentDepartmentId == null)
            var rootDepartment = await _db.Departments
                .Where(a => !a.IsDeleted)
                .Include(d => d.Positions).ThenInclude(p => p.Employee)
                .Include(d => d.ChildDepartments.Where(a => !a.IsDeleted))
                    .ThenInclude(cd => cd.ChildDepartments.Where(a => !a.IsDeleted))
                        .ThenInclude(cdc => cdc.ChildDepartments.Where(a => !a.IsDeleted))
                            .ThenInclude(cdc => cdc.ChildDepartments.Where(a => !a.IsDeleted))
                                .ThenInclude(cdc => cdc.ChildDepartments.Where(a => !a.IsDeleted))
                                    .ThenInclude(cdc => cdc.ChildDepartments.Where(a => !a.IsDeleted))
                                        .ThenInclude(cdc => cdc.ChildDepartments.Where(a => !a.IsDeleted))
                .FirstOrDefaultAsync(d => d.ParentDepartmentId == null);

            // With no department lacking a parent, the caller receives null, not a response
            // object.
            if (rootDepartment == null)
            {
                return null; // No root department found
            }

            // Map department and its children recursively
            var result = MapDepartmentToDto(rootDepartment);

            // Only the first root found is mapped; any other top-level department is left out of
            // the tree.
            return _iGeneralResponseMessageService.SuccessMessage(result, string.Empty, 200);
        }

        /// <summary>
        /// Recursively maps a Department entity to a DepartmentHierarchyDto.
        /// </summary>
        /// <param name="department">The department entity to map.</param>
        /// <returns>A DepartmentHierarchyDto containing the department and its children.</returns>
        private DepartmentHierarchyDto MapDepartmentToDto(Department department)
        {
            // Create and populate the department DTO
            var departmentDto = new DepartmentHierarchyDto
            {
                Id = department.Id,
                Data = new
                {
                    // Localize department name
                    Name = Thread.CurrentThread.CurrentCulture.Name == "ar" ? department.NameAr : department.NameEn
                },
                Type = "person",
                Expanded = department.ChildDepartments.Any(),
            };

            // Recursively map child departments
            foreach (var child in department.ChildDepartments)
            {
                // Recursion follows only the levels loaded by the Include chain; deeper
                // departments appear with no children because their collections were never loaded.
                departmentDto.children.Add(MapDepartmentToDto(child));
            }

            return departmentDto;
        }

        /// <summary>
        /// Applies filters based on the pagination parameters to narrow down the department results.
        /// </summary>
        /// <param name="entities">Queryable source of departments.</param>
        /// <param name="paginationParam">Filtering parameters for departments.</param>
        public override void Filter(ref IQueryable<Department> entities, DepartmentParam paginationParam)
        {
            var predicate = PredicateBuilder.New<Department>(true);
            predicate.And(task => !task.IsDeleted);

            // Here an empty string is not skipped, unlike ClientGroupBL; Contains with it matches
            // every non-null name.
            if (paginationParam.NameEn != null)
            {
                predicate.And(task => task.NameEn.Contains(paginationParam.NameEn));
            }
            if (paginationParam.NameAr != null)
            {
                predicate.And(task => task.NameAr.Contains(paginationParam.NameAr));
            }
            if (paginationParam.ParentDepartmentNameEn != null)
            {
                // Departments without a parent cannot match this filter, so setting it excludes
                // root departments.
                predicate.And(task => task.ParentDepartment.NameEn.Contains(paginationParam.ParentDepartmentNameEn));
            }
            if (paginationParam.ParentDepartmentNameAr != null)
            {
                predicate.And(task => task.ParentDepartment.NameAr.Contains(paginationParam.ParentDepartmentNameAr));
            }
            if (paginationParam.HeadOfDepartmentNameEn != null)
            {
                predicate.And(task => task.HeadOfDepartment.PositionName.NameEn.Contains(paginationParam.HeadOfDepartmentNameEn));
            }
            if (paginationParam.HeadOfDepartmentNameAr != null)
            {
                predicate.And(task => task.HeadOfDepartment.PositionName.NameAr.Contains(paginationParam.HeadOfDepartmentNameAr));
            }

            // Compared as a nullable, so this only ever matches departments with exactly that
            // parent id.
            if (paginationParam.ParentDepartmentId.HasValue)
            {
                predicate.And(task => task.ParentDepartmentId == paginationParam.ParentDepartmentId);
            }
            if (paginationParam.HeadOfDepartmentId.HasValue)
            {
                predicate.And(task => task.HeadOfDepartmentId == paginationParam.HeadOfDepartmentId);
            }

            // Apply the constructed filter predicate to the entities.
            entities = entities.Where(predicate);
        }
    }
}
