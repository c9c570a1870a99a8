/*
 * Serves item groups: a short list of usable groups for selection, and the filter applied to paged
 * item group queries. The rest is inherited from the generic base, which is built on the item
 * group repository.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public class ItemGroupBL : EntitiesBusinessCommon<ItemGroup, ItemGroupDto, EditItemGroupDto, ItemGroupParam>, IItemGroupBL
    {
        private readonly ICommonUOW _commonUOW;

        public ItemGroupBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService)
            : base(commonUOW.ItemGroupRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;

        }
        /// <summary>
        /// Returns only groups that are both not deleted and active, projected to id and both names
        /// and read asynchronously.
        /// </summary>
        public async Task<GeneralResponse> ItemGroupList()
        {
            var x = await _commonUOW.ItemGroupRepo.GetAll(a => !a.IsDeleted&&a.IsActive).Select(a => new { a.Id, a.NameEn,a.NameAr}).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(x, "", 200);

        }
        public override void Filter(ref IQueryable<ItemGroup> entities, ItemGroupParam paginationParam)
        {
            var aFilter = PredicateBuilder.New<ItemGroup>(true);
            // Soft-deleted groups are always excluded, whatever the other criteria.
            aFilter.And(task => !task.IsDeleted);
            // A name that is null, empty or only whitespace adds no condition. Otherwise the name
            // is matched as a substring.
            if (!String.IsNullOrWhiteSpace(paginationParam.NameEn))
            {
                aFilter.And(task => task.NameEn.Contains(paginationParam.NameEn));
            }
            if (!String.IsNullOrWhiteSpace(paginationParam.NameAr))
            {
                aFilter.And(task => task.NameAr.Contains(paginationParam.NameAr));
            }
            // A null IsActive returns both active and inactive groups.
            if (paginationParam.IsActive != null)
            {
                aFilter.And(task => task.IsActive == paginationParam.IsActive);
            }


            // Replaces the caller's query through the ref parameter.
            entities = entities.Where(aFilter);
        }
    }

}
