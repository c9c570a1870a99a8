/*
 * Keeps visit category records: it adds or edits them in batches with optional image files,
 * soft-deletes them, and reads them by visit or lists the service categories they can point to.
 * Writes go through the repository handed to the base class, which is the unit of work's visit
 * category repository. Changes are staged with Add or Update and then committed by one
 * SaveAllAsync call. Every result, success or failure, is wrapped in a GeneralResponse from the
 * message service.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Sales.Visit;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    public class VisitCategoryBL : EntitiesBusinessCommon<VisitCategory, VisitCategoryDto, EditVisitCategoryDto, VisitCategoryParam>, IVisitCategoryBL
    {
        /// <summary>
        /// Kept so GetSeviceCategory can reach the service category repository, which the inherited
        /// repository does not cover.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        private readonly IImageManager _imageManager;
        public VisitCategoryBL(
           ICommonUOW commonUOW,
           IMapper mapper,
           ICurrentUser accessor,
           ILogCustom logger,
           IStringLocalizerCustom localizer,
           global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage,
           IClockService iClockService,
           ICurrentUser currentUser,
           IImageManager imageManager) : base(commonUOW.VisitCategoryRepo, mapper, accessor,
               logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
            _imageManager = imageManager;
        }
        /// <summary>
        /// Handles a mixed list in which new and existing rows share one SaveAllAsync, so all
        /// staged changes are committed together. An Id that matches no row is skipped without an
        /// error. An exception is caught and returned as an error carrying its message.
        /// </summary>
        public async Task<GeneralResponse> Register(List<EditVisitCategoryDto> TRegister)
        {
            try
            {
                foreach (var item in TRegister)
                {
                    // An Id of 0 marks a new row; any other Id is loaded and updated.
                    if (item.Id == 0)
                    {
                        var entRegister = _mapper.Map<VisitCategory>(item);
                        // Path is set only when a file is supplied, so rows without an upload keep
                        // whatever the mapper produced.
                        if (item.File != null)
                            entRegister.Path = _imageManager.CreateImage(item.File, ImageType.Visitcategory);
                        // Passed by ref so the base class can record the registration on the
                        // entity before it is staged.
                        base.LogRowRegister(ref entRegister);
                        _repo.Add(entRegister);
                    }
                    else
                    {
                        var visitCategory = await _repo.GetByIdAsync(item.Id.Value);
                        if (visitCategory != null)
                        {
                            // Mapping onto the loaded entity copies the DTO into that same object,
                            // so entEdit and visitCategory are one instance.
                            var entEdit = _mapper.Map(item, visitCategory);
                            if (item.File != null)
                                entEdit.Path = _imageManager.CreateImage(item.File, ImageType.Visitcategory);
                            _repo.Update(entEdit);
                        }
                    }
                }
                await _repo.SaveAllAsync();
                return _iGeneralResponseMessageService.SuccessMessage();
            }
            catch (Exception er)
            {
                return _iGeneralResponseMessageService.ErrorMessage(er.Message);
            }
        }

        /// <summary>
        /// Unlike the batch version, this always asks the image manager for a path from
        /// TRegister.File.
        /// </summary>
        public override async Task<GeneralResponse> Register(EditVisitCategoryDto TRegister)
        {
            try
            {
                var entRegister = _mapper.Map<VisitCategory>(TRegister);
                entRegister.Path = _imageManager.CreateImage(TRegister.File, ImageType.Visitcategory);
                base.LogRowRegister(ref entRegister);
                _repo.Add(entRegister);
                await _repo.SaveAllAsync();
                return _iGeneralResponseMessageService.SuccessMessage();
            }
            catch (Exception er)
            {
                return _iGeneralResponseMessageService.ErrorMessage(er.Message);
            }
        }
        /// <summary>
        /// Matches on VisitId rather than the row's own key and returns only the first non-deleted
        /// match. AsNoTracking keeps the read out of change tracking. If nothing matches, a
        /// localized "notfound" error is returned.
        /// </summary>
        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            var query = _repo.GetAll(a => a.VisitId == id && !a.IsDeleted, s => s.ServiceCategory).AsNoTracking();
            var listMapper = await _mapper.ProjectTo<VisitCategoryDto>(query).FirstOrDefaultAsync();
            if (listMapper == null) return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);

            return _iGeneralResponseMessageService.SuccessMessage(listMapper);
        }
        /// <summary>
        /// Sets IsDeleted instead of removing the row, so queries that filter on !IsDeleted stop
        /// returning it.
        /// </summary>
        public override async Task<GeneralResponse> DeleteSoftById(int id)
        {
            var entFind = await _repo.GetByIdAsync(id);
            if (entFind == null) return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);

            entFind.IsDeleted = true;
            base.LogRowEdit(ref entFind);
            _repo.Update(entFind);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Returns every non-deleted category of the visit in an anonymous shape, with the service
        /// category name flattened into categoryName.
        /// </summary>
        public async Task<GeneralResponse> GetBySevice(int id)
        {
            var query = _repo.GetAll(a => a.VisitId == id && !a.IsDeleted, s => s.ServiceCategory);
            var listFilter = await query.Select(a => new
            {
                a.Id,
                a.ServiceCategoryId,
                categoryName = a.ServiceCategory.ServiceCategoryName,
                a.VisitId,
                a.Path
            }).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(listFilter);
        }

        public async Task<GeneralResponse> GetSeviceCategory()
        {
            // Lists only service categories that are item-store, active and not deleted. The Id
            // exposed to callers is ServiceCategoryCode, not the entity key.
            var query = _commonUOW.ServiceCategoryRepo.GetAll(a => a.IsItemStore && a.IsActive && !a.IsDeleted);
            var listMapper = await query.Select(a => new
            {
                Id = a.ServiceCategoryCode,
                Name = a.ServiceCategoryName
            }).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(listMapper);
        }
    }
}
