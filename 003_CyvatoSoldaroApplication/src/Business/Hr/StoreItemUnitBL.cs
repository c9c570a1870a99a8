/*
 * Lists, filters, sorts and pages store item unit records, and supplies the option lists for item
 * and unit pickers. Get loads rows that are not deleted, together with their large unit, small
 * unit and store item. It narrows them through Filter, orders them with Sort, projects them to
 * StoreItemUnitDto through AutoMapper and cuts out one page. Filter has to run before the
 * projection because its predicates read entity navigation properties. GetDropDown reads two other
 * repositories from the unit of work kept by the constructor.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Cyvato.Soldaro.Application.Business.Hr;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Application.IBusiness.Common;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public class StoreItemUnitBL : EntitiesBusinessCommon<StoreItemUnit, StoreItemUnitDto, EditStoreItemUnitDto, StoreItemUnitParam>, IStoreItemUnitBL
    {
        private readonly ICommonUOW _commonUOW;
        public StoreItemUnitBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService)
            : base(commonUOW.StoreItemUnitRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
        }


        public override async Task<GeneralResponsePagination> Get(StoreItemUnitParam paginationParam)
        {
            // Deleted rows are excluded here and again in Filter. The three navigation arguments
            // name the related entities that come with each row.
            var entities = _repo.GetAll(a => !a.IsDeleted, s => s.LargeUnit, s => s.SmallUnit, s => s.StoreItem);
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);
            // PageNumber and PageSize come straight from the request. The paged list's total item
            // count goes back with the page so the caller can work out the page count.
            var pagedProjects = await PagedList<StoreItemUnitDto>.CreateAsync(entities.ProjectTo<StoreItemUnitDto>(_mapper.ConfigurationProvider), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(pagedProjects, pagedProjects.TotalItems, "DataFound");

        }

        /// <summary>
        /// Returns every store item and every unit as Id plus both names, with no IsDeleted check,
        /// wrapped in one object with storeItems and units properties and an empty message key.
        /// </summary>
        public override async Task<GeneralResponse> GetDropDown()
        {
            var storeItems = await _commonUOW.StoreItemRepo.GetAll()
            .Select(s => new {s.Id, s.NameEn, s.NameAr }).ToListAsync();

            var units = await _commonUOW.UnitRepo.GetAll()
            .Select(u => new { u.Id, u.NameEn, u.NameAr }).ToListAsync();

            var Result = new { storeItems , units };

            return _iGeneralResponseMessageService.SuccessMessage(Result, "");
        }


        public override void Filter(ref IQueryable<StoreItemUnit> entities, StoreItemUnitParam paginationParam)
        {
            // The predicate starts as always-true so each And only narrows it; with no filter text
            // the result is every non-deleted row.
            var predicate = PredicateBuilder.New<StoreItemUnit>(true);
            predicate.And(task => !task.IsDeleted);

            // A blank, whitespace or null field is skipped, and any other value is a substring
            // match. Active fields combine with AND, so LargeUnitNameEn "Bo" together with
            // SmallUnitNameEn "Pi" keeps only rows matching both.
            if (!string.IsNullOrWhiteSpace(paginationParam.StoreItemINameEn))
            {
                predicate.And(task => task.StoreItem.NameEn.Contains(paginationParam.StoreItemINameEn));
            }
            if (!string.IsNullOrWhiteSpace(paginationParam.StoreItemINameAr))
            {
                predicate.And(task => task.StoreItem.NameAr.Contains(paginationParam.StoreItemINameAr));
            }
            if (!string.IsNullOrWhiteSpace(paginationParam.LargeUnitNameEn))
            {
                predicate.And(task => task.LargeUnit.NameEn.Contains(paginationParam.LargeUnitNameEn));
            }
            if (!string.IsNullOrWhiteSpace(paginationParam.LargeUnitNameAr))
            {
                predicate.And(task => task.LargeUnit.NameAr.Contains(paginationParam.LargeUnitNameAr));
            }
            if (!string.IsNullOrWhiteSpace(paginationParam.SmallUnitNameEn))
            {
                predicate.And(task => task.SmallUnit.NameEn.Contains(paginationParam.SmallUnitNameEn));
            }
            if (!string.IsNullOrWhiteSpace(paginationParam.SmallUnitNameAr))
            {
                predicate.And(task => task.SmallUnit.NameAr.Contains(paginationParam.SmallUnitNameAr));
            }
            // The query is replaced through ref, so Get goes on from the narrowed query.
            entities = entities.Where(predicate);
        }      

    }
}
