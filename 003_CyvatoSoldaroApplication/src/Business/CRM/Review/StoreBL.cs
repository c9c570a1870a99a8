/*
 * Serves store records through the shared entity business base, which gets the store repository
 * from the unit of work. GetDropDown lists only stores that are both active and not deleted, as id
 * plus both names. Filter narrows a listing query by combining just the criteria the caller
 * supplied.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Common;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IUOW;
using Core.Common.Dto;
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class StoreBL : EntitiesBusinessCommon<Store, StoreDto, EditStoreDto, StoreParam>, IStoreBL
    {
        public StoreBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) :
            base(commonUOW.StoreRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        { }
        public override async Task<Core.Common.Response.GeneralResponse> GetDropDown()
        {
            // A soft-deleted store is left out even when it is still marked active.
            var list = (await _repo.GetAllAsync(at => at.IsActive && !at.IsDeleted)).Select(x => new BaseMainListDto { Id = x.Id, NameEn = x.NameEn, NameAR = x.NameAr }).ToList();
            return _iGeneralResponseMessageService.SuccessMessage(list, "", 200);
        }
        public override void Filter(ref IQueryable<Store> entities, StoreParam filterParam)
        {
            // The predicate starts as true, so a request with no criteria lets every store pass.
            // Name criteria are substring matches, and each supplied one is ANDed on.
            var predicate = LinqKit.PredicateBuilder.New<Store>(true);

            if (!string.IsNullOrEmpty(filterParam.NameAr))
            {
                predicate = predicate.And(store => store.NameAr.Contains(filterParam.NameAr));
            }

            if (!string.IsNullOrEmpty(filterParam.NameEn))
            {
                predicate = predicate.And(store => store.NameEn.Contains(filterParam.NameEn));
            }

            // A null IsActive or IsMain leaves that flag unrestricted. A true or false value must
            // match exactly, so IsMain false lists only non-main stores.
            if (filterParam.IsActive != null)
            {
                predicate = predicate.And(store => store.IsActive == filterParam.IsActive.Value);
            }
            if (filterParam.IsMain != null)
            {
                predicate = predicate.And(store => store.IsMain == filterParam.IsMain.Value);
            }


            entities = entities.Where(predicate);
        }
    }
}
