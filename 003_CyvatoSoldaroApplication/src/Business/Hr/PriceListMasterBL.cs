/*
 * Manages price list masters and their detail rows, with one detail row per item and unit.
 * Register, Get and Filter use the base repository for masters, and Get runs Filter and then Sort
 * before it pages the projected DTOs. UpdatePriceListItemUnit brings the detail rows of a list in
 * line with the units of active, non-deleted items, and prices each one through
 * CalculateDiscountedPrice using the master's discount. EditPriceListItem copies client edits onto
 * existing detail rows and saves them once.
 */
using AutoMapper;
using LinqKit;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Application.IBusiness.Finance;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Common.Helper;
using Microsoft.EntityFrameworkCore;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Entities.Lookup;


namespace Cyvato.Soldaro.Application.Business.Hr
{
    public class PriceListMasterBL : EntitiesBusinessCommon<PriceListMaster, PriceListMasterGetDto, PriceListMasterEditDto, PriceListMasterParam>, IPriceListMasterBL
    {
        /// <summary>
        /// The base class holds only the master repository, so detail rows, service units and the
        /// shared save are reached through this unit of work.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        public PriceListMasterBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService)
            : base(commonUOW.PriceListMasterRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
        }

        public override async Task<GeneralResponse> Register(PriceListMasterEditDto TRegister)
        {
            try
            {
                var entity = _mapper.Map<PriceListMaster>(TRegister);
                LogRowRegister(ref entity);
                _repo.Add(entity);
                await _repo.SaveAllAsync(false);
                // The Id is read after the save, so the caller gets the key assigned on insert.
                return _iGeneralResponseMessageService.SuccessMessage(entity.Id, "", (short)200);
            }
            catch (Exception ex)
            {
                // Any failure during mapping or saving comes back as a 400 response carrying the
                // exception message instead of being thrown.
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message, (short)400, null);
            }
        }

        public override async Task<GeneralResponsePagination> Get(PriceListMasterParam paginationParam)
        {
            // Deleted masters are excluded here and ClientGroup is included for the projection; no
            // tracking is needed because the rows are only read.
            var entities = _repo.GetAll(a => !a.IsDeleted, s => s.ClientGroup).AsNoTracking();
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);
            // The DTO projection stays part of the query, so paging works on the projected query.
            var paginatedEntities = await PagedList<PriceListMasterGetDto>.CreateAsync(_mapper.ProjectTo<PriceListMasterGetDto>(entities),
                              paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(paginatedEntities,
                                                                            paginatedEntities.TotalItems,
                                                                            "DataFound");
        }

        public override void Filter(ref IQueryable<PriceListMaster> entities, PriceListMasterParam param)
        {
            // The predicate starts as true, so each following And narrows it.
            ExpressionStarter<PriceListMaster> predicate = PredicateBuilder.New<PriceListMaster>(true);
            // Always exclude the deleted tasks
            predicate.And(task => !task.IsDeleted);

            if (param.Name != null)
            {
                // A null Name adds no condition; an empty string matches every name, because every
                // string contains the empty string.
                predicate = predicate.And(request => request.Name.Contains(param.Name));
            }
            // The date range applies only when both bounds are set, and both bounds are inclusive;
            // a DateFrom without a DateTo filters nothing.
            if (param.DateFrom.HasValue)
            {
                if (param.DateTo.HasValue)
                {
                    predicate = predicate.And(request => request.CreationTime >= param.DateFrom.Value && request.CreationTime <= param.DateTo.Value);
                }
            }
            entities = entities.Where(predicate);
        }

        /// <summary>
        /// Returns the detail rows of one list with each row's unit NameAr and item ServiceName,
        /// ordered by ItemId and then UnitId; an unknown listId yields an empty list, still with
        /// status 200.
        /// </summary>
        public async Task<GeneralResponse> GetPriceListWithUnits(int listId)
        {
            var data = await _commonUOW.PriceListDetailRepo
                .GetAll(a => a.PriceListMasterId == listId, s => s.Unit, d => d.Item)
                .Select(a => new
                {
                    UnitName = a.Unit.NameAr,
                    ItemName = a.Item.ServiceName,
                    a.Id,
                    a.Price,
                    a.ItemPrice,
                    a.ItemId,
                    a.UnitId,
                    a.PriceListMasterId,
                })
                .OrderBy(a => a.ItemId)
                .ThenBy(a => a.UnitId)
                .ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(data, "", (short)200);
        }


        public async Task<GeneralResponse> UpdatePriceListItemUnit(int listId)
        {
            // Each service unit contributes its LargeUnitId as the unit, together with the item's
            // base Price.
            var serviceUnits = await _commonUOW.ServiceUnitRepo.GetAll(a => a.Item.IsDeleted == false&& a.Item.IsActive==true, d => d.Item)
                  .Select(a => new
                  {
                      UnitName = a.LargeUnit.NameAr,
                      ItemName = a.Item.ServiceName,
                      UnitId = a.LargeUnitId,
                      a.ItemId,
                      a.Item.Price
                  }).ToListAsync();
            // If no master matches listId, this is null, the discount falls back to 0 and prices
            // stay undiscounted.
            var priceListMaster = await _commonUOW.PriceListMasterRepo.GetAll(a => a.Id == listId).Select(a => new
            {
                a.Discount,
                a.DiscountType

            }).FirstOrDefaultAsync();
            // The existing rows are loaded once and then searched in memory for each service unit.
            var priceListDetail = await _commonUOW.PriceListDetailRepo.GetAll(a => a.PriceListMasterId == listId).ToListAsync();

            var newPriceListDetail = new List<PriceListDetail>();
            var editPriceListDetail = new List<PriceListDetail>();

            foreach (var unit in serviceUnits)
            {
                // Matches on both ItemId and UnitId, so each unit of an item has its own row.
                var existingUnit = priceListDetail.FirstOrDefault(a => a.ItemId == unit.ItemId && a.UnitId == unit.UnitId);
                // For example, price 200 with discount 10 gives 180 for a percentage and 190 for a
                // fixed amount.
                var finalPrice = CalculateDiscountedPrice(unit.Price, priceListMaster?.Discount ?? 0, priceListMaster?.DiscountType);

                if (existingUnit == null)
                {
                    newPriceListDetail.Add(new PriceListDetail
                    {

                        UnitId = unit.UnitId,
                        ItemId = unit.ItemId,
                        Price = finalPrice,
                        ItemPrice = unit.Price,
                        PriceListMasterId = listId
                    });
                }
                else
                {
                    // Only Price is recomputed on an existing row. Rows that match no current
                    // service unit are left as they are.
                    existingUnit.Price = finalPrice;
                    editPriceListDetail.Add(existingUnit);
                }
            }

            if (newPriceListDetail.Any())
            {
                _commonUOW.PriceListDetailRepo.AddRange(newPriceListDetail);
            }
            if (editPriceListDetail.Any())
            {
                _commonUOW.PriceListDetailRepo.UpdateRange(editPriceListDetail);
            }

            // Save changes if either list has data
            if (newPriceListDetail.Any() || editPriceListDetail.Any())
            {
                // A single save commits the additions and the updates together.
                await _commonUOW.SaveAllAsync();
            }
            return _iGeneralResponseMessageService.SuccessMessage(null, "", (short)200);
        }

        // Function to calculate the final price after applying discount
        private decimal CalculateDiscountedPrice(decimal originalPrice, decimal discount, DiscountType? discountType)
        {
            // A zero or negative discount, or a missing type, returns the price unchanged.
            if (discount <= 0 || discountType == null)
                return originalPrice;

            // Every type other than Precentage counts as a fixed amount. The result is not
            // clamped, so a fixed 250 on a price of 200 gives -50.
            return discountType switch
            {
                DiscountType.Precentage => originalPrice - (originalPrice * discount / 100),  // Percentage discount
                _ => originalPrice - discount  // Fixed discount amount
            };
        }

        /// <summary>
        /// Each DTO needs an Id, because Value is read without a check. The first Id with no
        /// matching row returns a 400 before any save, so this call commits none of the edits
        /// mapped before it.
        /// </summary>
        public async Task<GeneralResponse> EditPriceListItem(List<PriceListDetailEditDto> prices)
        {
            foreach (var item in prices)
            {
                var price = await _commonUOW.PriceListDetailRepo.GetByIdAsync(item.Id.Value);
                if (price == null)
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], (short)400, null);
                // Copies the DTO's mapped fields onto the loaded row in place.
                var mappedPrice = _mapper.Map(item, price);
                _commonUOW.PriceListDetailRepo.Update(mappedPrice);
            }
            // One save after the loop commits every edited row together.
            await _commonUOW.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(null, "", (short)200);
        }
    }
}
