/*
 * Manages banners on top of LookUpBusinessCommon and overrides create, edit and soft delete so
 * that each banner's image file is saved, replaced or removed along with the record. Creation is
 * synchronous and saves through SaveAll, while edit and delete are async. Successful responses
 * carry a localized message text as their data.
 */
using Application.Common.Pagination;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.BasicData;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.Extensions.Configuration;

namespace Cyvato.Soldaro.Application.Business.Job
{
    public class BannerBL : LookUpBusinessCommon<TbBanner, BannerDto,
        BannerEditDto, PaginationParam>,
        IBannerBL
    {
        private readonly IConfiguration _config;
        private readonly IImageManager _image;
       
        public BannerBL(ICommonUOW commonUOW,
             IMapper mapper,
             IGeneralResponseMessageService responseMessageService,
             IStringLocalizerCustom localizer,
             ICurrentUser currentUser,
             IClockService clockService,IConfiguration config,
            IImageManager image)
            : base(commonUOW.BannerRepo, mapper, responseMessageService, localizer, currentUser, clockService)    
        {
     _config = config;
            _image = image;
        }

        /// <summary>
        /// Maps the DTO, stores the uploaded image and keeps its returned URL, stamps the creation
        /// audit fields, then adds and saves synchronously. There is no try/catch here, so failures
        /// reach the caller.
        /// </summary>
        public override GeneralResponse RegisterLookupNoAsync(BannerEditDto TRegister)
        {
           var newRecord = _mapper.Map<TbBanner>(TRegister);
            newRecord.ImageUrl = _image.CreateImage(TRegister.Image, ImageType.Banner);
            LogRowRegister(ref newRecord);
            _repo.Add(newRecord);
            _repo.SaveAll();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"], "", (short)Enums.Erequest.success);
        }
        public async override Task<GeneralResponse> Edit(int id, BannerEditDto entityEdit)
        {
            var entity = await _repo.GetByIdAsync(id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], (short)Enums.ERequestErrorStatuCode.Status400BadRequest, null);
            }
            // When a new image is sent, the old file is removed and the new one saved before the
            // DTO is mapped onto the entity. With no image, the stored ImageUrl is not touched
            // here.
            if (entityEdit.Image !=null)
            {
                // delete image from edit Image
                _image.RemoveFile(entity.ImageUrl);
                //Add new inage
                entity.ImageUrl = _image.CreateImage(entityEdit.Image, ImageType.Banner);
            }

            var result = _mapper.Map(entityEdit, entity);
            LogRowEdit(ref result);
            _repo.Update(result);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"], "", (short)Enums.Erequest.success);

        }

        public async override Task<GeneralResponse> DeleteSoftById(int id)
        {
            var entity = await _repo.GetByIdAsync(id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],
                  (short)Enums.ERequestErrorStatuCode.Status400BadRequest, null);
            }
            // Only a record not yet deleted is updated and saved, so repeating the call does not
            // restamp its audit fields.
            if(!entity.IsDeleted)
            {
                entity.IsDeleted = true;
                LogRowEdit(ref entity);
                _repo.Update(entity);
                await _repo.SaveAllAsync();
            }
            //Delete image from edit Image
            _image.RemoveFile(entity.ImageUrl);
            // The image removal above runs whether or not the record was already deleted, and both
            // cases end in the success response.
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successdelete"], "", (short)Enums.Erequest.success);
        }
    }

}
