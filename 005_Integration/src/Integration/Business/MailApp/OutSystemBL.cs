/*
 * Manages the single OutSystem row of connection settings: URLs, company identity, API key, client
 * service id and currency. It builds on the generic entity base, which supplies the repository,
 * mapper, response-message service and Register. Edit routes an id-less DTO to Register; otherwise
 * it loads the row, overlays the DTO and saves. GetOutSystem returns the first row as a flat
 * object and never returns null data.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Integration.Dto.OutSystem;
using Integration.IBusiness.Integration;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Integration.Business.MailApp
{
    public class OutSystemBL : EntitiesBusinessCommon<OutSystem, OutSystemGetDto, OutSystemEditDto, Application.Common.Pagination.PaginationParam>, IOutSystemBL
    {
        public OutSystemBL(IRepositoryApp<OutSystem> Repo, IMapper mapper, ICurrentUser accssor, ILogCustom logger, Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IStringLocalizerCustom localizer, IClockService iClockService) : base(Repo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
        }


        public override async Task<GeneralResponse> Edit(int id, OutSystemEditDto entityEdit)
        {
            // A null or zero Id marks the DTO as new, so it is registered rather than looked up,
            // and the id argument is ignored.
            if (entityEdit.Id == null || entityEdit.Id == 0)
            {
                return await Register(entityEdit);
            }

            var dataEntity = await _repo.GetByIdAsync(id);

            if (dataEntity == null)
            {
                // A missing row yields the "NotFound" message key with status 400, the
                // HttpStatusCode.BadRequest value cast to short.
                return _iGeneralResponseMessageService.ErrorMessage("NotFound", (short)System.Net.HttpStatusCode.BadRequest);

            }

            // The two-argument AutoMapper overload writes the DTO onto the loaded instance and
            // returns it, so the key and any unmapped columns keep their stored values.
            var entity = _mapper.Map(entityEdit, dataEntity);
            LogRowEdit(ref entity);

            _repo.Update(entity);
            // Nothing persists until SaveAllAsync; the success response carries no data.
            await _repo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage(null);
        }

        public async Task<GeneralResponse> GetOutSystem()
        {
            var outs = await _repo.GetAll()
             .Select(a => new
             {
                 id = a.Id,
                 a.Domain,
                 a.ProductUrl,
                 a.CustomerUrl,
                 a.InvoiceUrl,
                 a.AuthUrl,
                 a.CompanyId,
                 a.CompanyName,
                 a.ApiKey,
                 a.ClientServiceId,
                 a.CurrencyName
             }).FirstOrDefaultAsync();

            // This assignment compiles only because the names, types and order match the
            // projection, which makes both the same anonymous type. For example, id must stay the
            // int 0 and CompanyId a string. With an empty table, callers get blank strings and id
            // 0 instead of null.
            outs = outs ?? new { id = 0, Domain = "", ProductUrl = "", CustomerUrl = "", InvoiceUrl = "", AuthUrl = "", CompanyId = "", CompanyName = "", ApiKey = "", ClientServiceId = "", CurrencyName = "" };
            var result = _iGeneralResponseMessageService.SuccessMessage(outs);
            return result;
        }




    }
}
