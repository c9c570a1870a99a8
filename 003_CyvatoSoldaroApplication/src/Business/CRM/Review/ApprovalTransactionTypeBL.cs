/*
 * Serves approval transaction type records through the shared entity business base, which gets its
 * repository from the unit of work. GetDropDown returns only rows that are both active and not
 * deleted, reduced to id and the two names. Filter narrows a listing query using only the criteria
 * the caller supplied. GetRequestType returns the RequestType enum members as a list. All three
 * answer through the shared response service with status 200.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Common;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Integration;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IUOW;
using Core.Common.Dto;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class ApprovalTransactionTypeBL : EntitiesBusinessCommon<ApprovalTransactionType, ApprovalTransactionTypeDto, EditApprovalTransactionTypeDto, ApprovalTransactionTypeParam>, IApprovalTransactionTypeBL
    {
        public ApprovalTransactionTypeBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) : base(commonUOW.ApprovalTransactionTypeRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
        }
        public override async Task<Core.Common.Response.GeneralResponse> GetDropDown()
        {
            // Both conditions must hold, so an active row that is soft-deleted is left out as
            // well.
            var list = (await _repo.GetAllAsync(at => at.IsActive && !at.IsDeleted)).Select(x => new BaseMainListDto { Id = x.Id, NameEn = x.NameEn, NameAR = x.NameAr }).ToList();
            return _iGeneralResponseMessageService.SuccessMessage(list, "", 200);
        }
        public override void Filter(ref IQueryable<ApprovalTransactionType> entities, ApprovalTransactionTypeParam paginationParam)
        {

            // Starting from true means a request with no criteria matches every row. Each supplied
            // criterion is ANDed on, and name criteria are substring matches, so NameEn "Pay"
            // matches "Payment".
            var predicate = LinqKit.PredicateBuilder.New<ApprovalTransactionType>(true);

            if (!string.IsNullOrEmpty(paginationParam.NameAr))
            {
                predicate = predicate.And(a => a.NameAr.Contains(paginationParam.NameAr));
            }
            if (!string.IsNullOrEmpty(paginationParam.NameEn))
            {
                predicate = predicate.And(a => a.NameEn.Contains(paginationParam.NameEn));
            }
            // A null IsActive or Type puts no restriction on that column. It does not match false
            // or a default value.
            if (paginationParam.IsActive.HasValue)
            {
                predicate = predicate.And(a => a.IsActive == paginationParam.IsActive.Value);
            }
            if (paginationParam.Type.HasValue)
            {
                predicate = predicate.And(a => a.Type == paginationParam.Type.Value);
            }
            entities = entities.Where(predicate);
        }

        public Core.Common.Response.GeneralResponse GetRequestType()
        {
            var requestTypesList = CommonExtenion.GetEnumList<RequestType>();
            return _iGeneralResponseMessageService.SuccessMessage(requestTypesList, "", 200);
        }
    }
}
