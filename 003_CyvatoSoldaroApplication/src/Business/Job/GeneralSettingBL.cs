/*
 * Reads and updates the general settings, treating the first row of the settings table as the
 * settings in effect. Work goes through the repository handed to the base business class. Edit
 * inserts through Register when the DTO carries no Id; otherwise it maps the DTO onto the stored
 * row, passes it through LogRowEdit and saves. The three getters project different column subsets
 * from the first row and wrap them in a success response.
 */
using Application.Common.Pagination;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.BasicData;
using Cyvato.Soldaro.Application.IBusiness.BasicData;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Job
{
    public class GeneralSettingBL : EntitiesBusinessCommon<GeneralSetting, GeneralSettingGetDto, GeneralSettingEditDto, PaginationParam>, IGeneralSettingBL
    {
        /// <summary>
        /// Only the unit of work's GeneralSettingRepo is passed on to the base class.
        /// </summary>
        public GeneralSettingBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom LogCustom, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) : base(commonUOW.GeneralSettingRepo, mapper, accssor, LogCustom, localizer, iRepositoryMessage, iClockService)
        {
        }

        public override async Task<GeneralResponse> Edit(int id, GeneralSettingEditDto entityEdit)
        {
            // A null or zero Id turns the edit into an insert, so an edit with Id 0 never reaches
            // the lookup below.
            if (entityEdit.Id == null || entityEdit.Id == 0)
                return await Register(entityEdit);
            // The lookup uses the id argument, not entityEdit.Id, so the two values can differ.
            var entity = await _repo.GetByIdAsync(id);
            if (entity == null)
                return _iGeneralResponseMessageService.ErrorMessage("NotFound", 400);
            // The DTO's values are mapped onto the loaded entity instead of a new instance.
            var entityToEdit = _mapper.Map(entityEdit, entity);
            // LogRowEdit gets the entity by reference before Update, so its changes are saved
            // along with the edit.
            LogRowEdit(ref entityToEdit);
            _repo.Update(entityToEdit);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(null, "");
        }

        public async Task<GeneralResponse> GetSetting()
        {
            // With an empty table FirstOrDefaultAsync yields null, and the response is still a
            // success with null data.
            var Settings = await _repo.GetAll().Select(a => new { a.Id, a.TaskPerfix, a.OrderPerfix, a.VisitMessage, a.ReviewMessage, a.RecallMessage, a.CompainMessage, a.ConfirmOrderMessage, a.InvoiceMessageWithDiscount, a.InvoiceMessageWithOutDiscount, a.Tax, a.SalesOrderApproval, a.OrderTargetNormal, a.OrderTargetHoliday, a.SendInvoiceOdoo, a.OdooAuthUrl, a.OdooCustomerUrl, a.OdooInvoiceUrl, a.OdooProductUrl }).FirstOrDefaultAsync();
            return _iGeneralResponseMessageService.SuccessMessage(Settings, "");
        }

        public async Task<GeneralResponse> GetSettingTask()
        {
            // These property names are lower camel case, unlike the other getters.
            var Settings = await _repo.GetAll().Select(a => new { taskPerfix = a.TaskPerfix, orderPerfix = a.OrderPerfix }).FirstOrDefaultAsync();
            return _iGeneralResponseMessageService.SuccessMessage(Settings, "");
        }

        public async Task<GeneralResponse> GetSpecificSetting()
        {
            var Settings = await _repo.GetAll().Select(a => new { a.TaskPerfix, a.OrderPerfix, a.Tax }).FirstOrDefaultAsync();
            return _iGeneralResponseMessageService.SuccessMessage(Settings, "");
        }
    }
}
