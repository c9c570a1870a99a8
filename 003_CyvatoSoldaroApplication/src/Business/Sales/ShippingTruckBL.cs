/*
 * Serves shipping trucks for sales on top of the shared entity base class. It offers a paged and
 * filtered listing, a single-truck lookup with the driver's name and linked city ids, an edit of
 * an existing truck, and a short list of active trucks. Every query starts from the truck
 * repository reached through the unit of work. Edit saves through that same repository.
 */
using Application.Common.Pagination;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    public class ShippingTruckBL : EntitiesBusinessCommon<ShippingTruck, ShippingTruckDto, EditShippingTruckDto, ShippingTruckParam>, IShippingTruckBL
    {
        private readonly ICommonUOW _commonUOW;
        private readonly IRolePermission _iRolePermission;
        private readonly ICurrentUser _currentUser;
        public ShippingTruckBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, IRolePermission IRolePermission, ICurrentUser currentUser) : base(commonUOW.ShippingTruckRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
            _iRolePermission = IRolePermission;
            _currentUser = currentUser;
        }
        /// <summary>
        /// Builds the query in a fixed order: non-deleted trucks with their driver loaded, then
        /// Filter, then Sort, and only then projection and paging, so the page and its total both
        /// come from the filtered, ordered set. Example: PageNumber 2 with PageSize 10 asks for the
        /// second block of ten matching trucks.
        /// </summary>
        public override async Task<GeneralResponsePagination> Get(ShippingTruckParam paginationParam)
        {
            var tasks = _repo.GetAll(a => !a.IsDeleted, t => t.TruckDriver);
            Filter(ref tasks, paginationParam);
            Sort(ref tasks, paginationParam);

            var PagedResult = await Core.Common.Helper.PagedList<ShippingTruckDto>
               .CreateAsync(_mapper.ProjectTo<ShippingTruckDto>(tasks), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(PagedResult, PagedResult.TotalItems, "DataFound");

        }

        public override async Task<GeneralResponse> Edit(int id, EditShippingTruckDto entityEdit)
        {
            // Cities is loaded with the truck so that the mapper, which writes the DTO onto this
            // tracked entity, works against the truck's current city links.
            var entity = await _repo.SingleOrDefaultAsync(a => a.Id == id, s => s.Cities);
            if (entity == null)
            {
                // A missing id is reported as status 400 with the localized notfound message, not
                // as 404.
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            var newEntity = _mapper.Map(entityEdit, entity);
            // LogRowEdit runs after mapping and before Update, so whatever it sets on the entity
            // is saved together with the edited values.
            LogRowEdit(ref newEntity);
            _repo.Update(newEntity);

            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(statusCode: 200);
        }

        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // Projects to an anonymous shape inside the query, returning the driver's name and
            // only the ids of linked cities; AsNoTracking keeps this read-only result out of the
            // change tracker.
            var entity = await _repo.GetAll(a=>a.Id==id,t => t.TruckDriver)
                .Select(a => new
                {
                    a.Id,
                    a.Name,
                    TruckDriverName = a.TruckDriver.EmployeeName,
                    a.TruckNumber,
                    a.IsActive,
                    a.TruckDriverId,
                    Cities = a.Cities.Select(a=>a.CityId)
                }).AsNoTracking().FirstOrDefaultAsync();

            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
            return _iGeneralResponseMessageService.SuccessMessage(entity, statusCode: 200);
        }

        public async Task<GeneralResponse> ShippingTruckList()
        {
            // Returns every truck that is both not deleted and active, as id and name only,
            // without paging.
            var response = await _commonUOW.ShippingTruckRepo.GetAll(a => !a.IsDeleted && a.IsActive)
                .Select(a => new { a.Id, a.Name }).ToListAsync();

            return _iGeneralResponseMessageService.SuccessMessage(response, statusCode: 200);
        }

        public override void Filter(ref IQueryable<ShippingTruck> entities, ShippingTruckParam paginationParam)
        {
            // Starts from a predicate that matches every row, and each supplied parameter ANDs one
            // more condition onto it, so blank strings and a null IsActive leave that field
            // unrestricted.
            var predicate = PredicateBuilder.New<ShippingTruck>(true);

            predicate.And(task => !task.IsDeleted);

            if (!string.IsNullOrWhiteSpace(paginationParam.Name))
                predicate.And(task => task.Name.Contains(paginationParam.Name));


            // FilterValue also matches against Name; when both Name and FilterValue are given, a
            // truck's name must contain both strings.
            if (!string.IsNullOrWhiteSpace(paginationParam.FilterValue))
                predicate.And(task => task.Name.Contains(paginationParam.FilterValue));

            if (!string.IsNullOrWhiteSpace(paginationParam.TruckNumber))
                predicate.And(task => task.TruckNumber.Contains(paginationParam.TruckNumber));

            if (!string.IsNullOrWhiteSpace(paginationParam.TruckDriverName))
                predicate.And(task => task.TruckDriver.EmployeeName.Contains(paginationParam.TruckDriverName));


            // IsActive is nullable: null applies no filter, while true or false keeps only trucks
            // in that state.
            if (paginationParam.IsActive != null)
                predicate.And(task => task.IsActive == paginationParam.IsActive.Value);

            entities = entities.Where(predicate);

        }
    }
}
