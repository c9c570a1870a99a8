/*
 * Holds the WhatsApp gateway settings row: link, instance id, mobile and password. It uses the
 * shared generic entity base for the repository, mapper, responses and Register. Edit either
 * registers a DTO that has no Id or overlays it onto the row found by the id argument and saves.
 * GetWhatsApp returns the first row as a camel-cased projection. GetLocationFromClient runs the
 * same projection and responds with a success message.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Integration.Dto.WhatsApp;
using Integration.IBusiness.Integration;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Integration.Business.MailApp
{
    public class WhatsAppBusiness : EntitiesBusinessCommon<WhatsApp, WhatsAppGetDto, WhatsAppEditDto, Application.Common.Pagination.PaginationParam>, IWhatsAppBusiness
    {
        public WhatsAppBusiness(IRepositoryApp<WhatsApp> Repo, IMapper mapper, ICurrentUser accssor, ILogCustom logger, Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IStringLocalizerCustom localizer, IClockService iClockService) : base(Repo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
        }


        public override async Task<GeneralResponse> Edit(int id, WhatsAppEditDto entityEdit)
        {
            // Zero or null means a new record, so the base Register creates it instead.
            if (entityEdit.Id == null || entityEdit.Id == 0)
            {
                return await Register(entityEdit);
            }

            var dataEntity = await _repo.GetByIdAsync(id);

            if (dataEntity == null)
            {
                // An unknown id is reported as "NotFound" with status 400, not as an exception.
                return _iGeneralResponseMessageService.ErrorMessage("NotFound", (short)System.Net.HttpStatusCode.BadRequest);

            }

            // Mapping into the tracked entity, not a fresh one, lets Update and SaveAllAsync write
            // the changed columns to the existing row.
            var entity = _mapper.Map(entityEdit, dataEntity);
            LogRowEdit(ref entity);

            _repo.Update(entity);
            await _repo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage(null);
        }

        public async Task<GeneralResponse> GetWhatsApp()
        {
            var whatsapp = await _repo.GetAll()
             .Select(a => new
             {
                 id = a.Id,
                 link = a.Link,
                 instanceId = a.InstanceId,
                 mobile = a.Mobile,
                 password = a.Password,
             }).FirstOrDefaultAsync();

            // No fallback is substituted here, so an empty table produces a success response whose
            // data is null.
            var result = _iGeneralResponseMessageService.SuccessMessage(whatsapp);
            return result;
        }

        public async Task<GeneralResponse> GetLocationFromClient(string number)
        {
            var objclient = await _repo.GetAll()
                .Select(a => new
                {
                    id = a.Id,
                    link = a.Link,
                    instanceId = a.InstanceId,
                    mobile = a.Mobile,
                    password = a.Password,
                }).FirstOrDefaultAsync();


            var result = _iGeneralResponseMessageService.SuccessMessage("");
            return result;
        }





    }
}
