/*
 * Manages store items. It provides paged and single reads that load the item group, store and
 * units, a plain name list, and create, edit and soft delete that keep each item's image file in
 * step through IImageManager. Reads run GetAll, then Filter, then Sort on one deferred query and
 * project it to StoreItemDto before paging. Writes stamp audit fields through LogRowRegister or
 * LogRowEdit and finish with SaveAllAsync. Not-found cases answer with the localized "notfound"
 * text and a 400 code.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using System.Linq.Expressions;
using static Cyvato.Soldaro.Core.Common.Helper.Enums;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class StoreItemBL : EntitiesBusinessCommon<StoreItem,
        StoreItemDto, EditStoreItemDto, StoreItemParam>,
        IStoreItemBL
    {
        /// <summary>
        /// Creates and removes image files; the value CreateImage returns is stored as the item's
        /// ImagePath.
        /// </summary>
        private readonly IImageManager _image;
        public StoreItemBL(ICommonUOW commonUOW,
            IMapper mapper,
            ICurrentUser accssor,
         ILogCustom logger,
        IStringLocalizerCustom localizer,
            global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, IImageManager image)
            : base(commonUOW.StoreItemRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
     _image = image;
        }
        /// <summary>
        /// Filter must run before Sort, and both before ProjectTo, because paging then counts and
        /// slices the already filtered and ordered DTO query.
        /// </summary>
        public override async Task<GeneralResponsePagination> Get(StoreItemParam paginationParam)
        {
            //the IQueryable resutl from the repository may be use at generic expension
            var entities = _repo.GetAll(a => !a.IsDeleted, i => i.ItemGroup, s => s.Store, i => i.StoreItemUnits);
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);
            //Sort and Get Paignation
            var results = await PagedList<StoreItemDto>.CreateAsync(_mapper.ProjectTo<StoreItemDto>(entities),
            paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(results, results.TotalItems,
                  "DataFound", (short)Enums.Erequest.success);
        }

        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // Uses the same three includes as Get, so a single item maps with its group, store and
            // units.
            var entity = await _repo.GetByIdAsync(a => a.Id == id, i => i.ItemGroup, s => s.Store,i => i.StoreItemUnits);
            var result = _mapper.Map<StoreItemDto>(entity);
            // A missing id is caught after mapping, by testing the DTO for null. This lookup
            // matches on Id alone, so soft-deleted items are still returned.
            if (result == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                 (short)ERequestErrorStatuCode.Status400BadRequest, null);
            }
            return _iGeneralResponseMessageService.SuccessMessage(result, "", (short)Enums.Erequest.success);

        }
        /// <summary>
        /// Synchronous list of non-deleted items as anonymous objects holding the id and both
        /// names. Unlike ProjectBL's drop-down, it does not check IsActive.
        /// </summary>
        public GeneralResponse StoreItemList()
        {
            var entites = _repo.GetAll(am => am.IsDeleted == false);

            var BaseMainList = entites.Select(at => new
            {
                Id = at.Id,
                NameEn = at.NameEn,
                NameAr = at.NameAr
            }).ToList();
            return _iGeneralResponseMessageService.SuccessMessage(BaseMainList, "", (short)ERequestErrorStatuCode.Status200OK);
        }
        /// <summary>
        /// The steps run in order: map the DTO, stamp the creation audit fields, save the uploaded
        /// file and keep its path, then add and save. Any exception along the way becomes a 400
        /// response carrying the exception message instead of being rethrown.
        /// </summary>
        public async override Task<GeneralResponse> Register(EditStoreItemDto TRegister)
        {
            try
            {
                var newRecord = _mapper.Map<StoreItem>(TRegister);
                LogRowRegister(ref newRecord);
                newRecord.ImagePath = _image.CreateImage(TRegister.File, ImageType.StoreItem);
                _repo.Add(newRecord);
                await _repo.SaveAllAsync();
                return _iGeneralResponseMessageService.SuccessMessage(null, "", (short)Enums.Erequest.success);
            }
            catch (Exception ex)
            {
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message, (short)ERequestErrorStatuCode.Status400BadRequest, null);

            }
        }

        /// <summary>
        /// Mapping onto the loaded entity updates it in place, so result and entity refer to the
        /// same record.
        /// </summary>
        public async override Task<GeneralResponse> Edit(int id, EditStoreItemDto entityEdit)
        {
            var entity = await _repo.GetByIdAsync(id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], (short)ERequestErrorStatuCode.Status400BadRequest, null);
            }
            var result = _mapper.Map(entityEdit, entity);
            //add file
            if (entityEdit.File != null)
            {
                // The image changes only when a new file is sent. With no file, ImagePath is left
                // as the mapping leaves it.
                result.ImagePath =  _image.CreateImage(entityEdit.File, ImageType.StoreItem);
            }
            LogRowEdit(ref result);
            _repo.Update(result);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(null, "", (short)Enums.Erequest.success);

        }

        /// <summary>
        /// Soft delete sets IsDeleted, removes the image file, stamps the edit audit fields and
        /// saves, so the row stays in the table.
        /// </summary>
        public async override Task<GeneralResponse> DeleteSoftById(int id)
        {
            var entity = await _repo.GetByIdAsync(id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                  (short)ERequestErrorStatuCode.Status400BadRequest, null);
            }
            entity.IsDeleted = true;
            // The file is removed before SaveAllAsync, so it is already gone if the save then
            // throws.
            _image.RemoveFile(entity.ImagePath);
            LogRowEdit(ref entity);
            _repo.Update(entity);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(null, "", (short)Enums.Erequest.success);
        }
        /// <summary>
        /// Ids are loaded one at a time, and unknown ids are skipped without error while the call
        /// still reports success. An empty array, or one with no matching ids, performs no save.
        /// </summary>
        public async override Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects)
        {
            var entities = new List<StoreItem>();
            for (int i = 0; i < arrayObjects.Length; i++)
            {
                var entity = await _repo.GetByIdAsync(arrayObjects[i]);
                if (entity != null)
                {
                    entity.IsDeleted = true;
                    _image.RemoveFile(entity.ImagePath);
                    LogRowEdit(ref entity);
                    entities.Add(entity);
                }
            }

            // Guarding on Any skips UpdateRange and the save when there is nothing to write.
            if (entities.Any())
            {
                _repo.UpdateRange(entities);
                await _repo.SaveAllAsync();
            }

            return _iGeneralResponseMessageService.SuccessMessage(null, "", (short)Enums.Erequest.success);
        }
        #region Filter 
        public override void Filter(ref IQueryable<StoreItem> entities, StoreItemParam filterParam)
        {
            // Seeded with true as in ProjectBL, so conditions are added only for values that are
            // supplied.
            var predicate = PredicateBuilder.New<StoreItem>(true);
            if (!string.IsNullOrEmpty(filterParam.NameAr))
                predicate = predicate.And(item => item.NameAr.Contains(filterParam.NameAr));
            if (!string.IsNullOrEmpty(filterParam.NameEn))
                predicate = predicate.And(item => item.NameEn.Contains(filterParam.NameEn));
            // Numeric filters apply only above zero, so null or 0 means no filter. MinimumQuantity
            // and Quantity are lower bounds and StoreId is an exact match; for example, Quantity 5
            // keeps items whose Quantity is 5 or more.
            if (filterParam.MinimumQuantity != null && filterParam.MinimumQuantity > 0)
                predicate = predicate.And(item => item.MinimumQuantity >= filterParam.MinimumQuantity);
            if (filterParam.StoreId != null && filterParam.StoreId >0)
                predicate = predicate.And(item => item.StoreId == filterParam.StoreId);
            if (filterParam.Quantity != null && filterParam.Quantity>0 )
                predicate = predicate.And(item => item.Quantity >= filterParam.Quantity);
            // Store and item-group name filters reach through navigation properties, so they match
            // the related store's or group's names, not the item's own.
            if (!string.IsNullOrEmpty(filterParam.StoreNameAr))
                predicate = predicate.And(item => item.Store.NameAr.Contains(filterParam.StoreNameAr));
            if (!string.IsNullOrEmpty(filterParam.StoreNameEn))
                predicate = predicate.And(item => item.Store.NameEn.Contains(filterParam.StoreNameEn));

            if (!string.IsNullOrEmpty(filterParam.ItemGroupNameEn))
                predicate = predicate.And(item => item.ItemGroup.NameEn.Contains(filterParam.ItemGroupNameEn));
            if (!string.IsNullOrEmpty(filterParam.ItemGroupNameAr))
                predicate = predicate.And(item => item.ItemGroup.NameAr.Contains(filterParam.ItemGroupNameAr));


            // The composed predicate replaces the caller's query through ref.
            entities = entities.Where(predicate);
        }
        #endregion Filter
    }

}
