/*
 * Handles visit cancel reasons through the shared entity base class, overriding only the paged
 * listing and the edit. The listing loads each reason with its creator and last modifier for the
 * projected DTOs. The edit maps changes onto the existing row and saves it through the same
 * repository.
 */
using Application.Common.Pagination;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales.Visit;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    public class VisitCancelReasonBL : EntitiesBusinessCommon<VisitCancelReason, VisitCancelReasonDto, VisitCancelReasonEditDto, PaginationParam>, IVisitCancelReasonBL
    {
        private readonly ICommonUOW _commonUOW;
        public VisitCancelReasonBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, IRolePermission IRolePermission, ICurrentUser currentUser)
            : base(commonUOW.VisitCancelReasonRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
        }
        public override async Task<GeneralResponsePagination> Get(PaginationParam paginationParam)
        {
            // Soft-deleted reasons are dropped first; the inherited Filter and Sort then narrow
            // and order the query before ProjectTo and paging run.
            var tasks = _repo.GetAll(a => !a.IsDeleted, t => t.Creator, m => m.LastModifier);
            Filter(ref tasks, paginationParam);
            Sort(ref tasks, paginationParam);

            var PagedResult = await PagedList<VisitCancelReasonDto>
               .CreateAsync(_mapper.ProjectTo<VisitCancelReasonDto>(tasks), paginationParam.PageNumber, paginationParam.PageSize);

            return _iGeneralResponseMessageService.SuccessMessagePagination(PagedResult, PagedResult.TotalItems, "DataFound");
        }

        public override async Task<GeneralResponse> Edit(int id, VisitCancelReasonEditDto entityEdit)
        {
            // The lookup is by id alone, with no IsDeleted condition and no related data loaded.
            var entity = await _repo.SingleOrDefaultAsync(a => a.Id == id);
            if (entity == null)
            {
                // A missing id gives status 400 with the localized notfound text.
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            var newEntity = _mapper.Map(entityEdit, entity);

            // The mapped entity goes through LogRowEdit before Update, so any changes it makes are
            // included when SaveAllAsync commits.
            LogRowEdit(ref newEntity);
            _repo.Update(newEntity);

            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(statusCode: 200);
        }
    }
}
