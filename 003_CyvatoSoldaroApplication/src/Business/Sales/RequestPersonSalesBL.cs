/*
 * Manages sales requests that ask for a change to a client's credit limit, built on the shared
 * entity business base with its paging, filtering and sorting hooks. Get builds a query, narrows
 * it with Filter, orders it with Sort, then projects and pages the result. Register and Send
 * persist a request, then open an approval request for it inside the same transaction.
 * UpdateLimitDto records the decision, and an approval copies the requested cost into the matching
 * agent's credit limit. GetRequestCount and Filter apply the same role-based rule that limits
 * users to requests they created.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using Application.IBusiness.Common;
using LinqKit;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Core.Interfaces.Common;
using AutoMapper;
using System.Threading.Tasks;
using System;
using Cyvato.Soldaro.Core.Common.Interface;
using System.Linq;
using Cyvato.Soldaro.Core.Entities.Sales;
using ITransaction = Cyvato.Soldaro.Application.IUOW.ITransaction;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Infrastructure.Services.Permission;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    public class RequestPersonSalesBL : EntitiesBusinessCommon<RequestPersonSales, RequestPersonSalesGetDto, RequestPersonSalesEditDto, RequestPersonSalesParam>, IRequestPersonSalesBL
    {
        private readonly ICommonUOW _commonUOW;
        private readonly IRolePermission _iRolePermission;
        private readonly ICurrentUser _currentUser;
        private readonly IApprovalRequestManager _approvalRequestManager;


        /// <summary>
        /// The request repository from the unit of work is handed to the base class, so the
        /// inherited _repo and this class's _commonUOW.RequestPersonSalesRepo work on the same
        /// data.
        /// </summary>
        public RequestPersonSalesBL(ICommonUOW commonUOW, IMapper mapper,
                                         ICurrentUser accessor,
                                         ILogCustom logger, IStringLocalizerCustom localizer,
                                         IGeneralResponseMessageService iRepositoryMessage,
                                         IClockService iClockService, IRolePermission IRolePermission, ICurrentUser currentUser, IApprovalRequestManager approvalRequestManager,
                                         IRolePermission iRolePermission = null) : base(
            commonUOW.RequestPersonSalesRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {

            _commonUOW = commonUOW;
            _iRolePermission = IRolePermission;
            _currentUser = currentUser;
            _approvalRequestManager = approvalRequestManager;
            _iRolePermission = iRolePermission;
        }



        public override async Task<GeneralResponsePagination> Get(RequestPersonSalesParam paginationParam)
        {

            // Soft-deleted rows are excluded and Client is included because Filter can match on
            // Client.AgentName. No tracking is needed because the rows are only read and
            // projected.
            IQueryable<RequestPersonSales> query = _repo.GetAll(a => !a.IsDeleted, c => c.Client).AsNoTracking();
            Filter(ref query, paginationParam);
            Sort(ref query, paginationParam);

            // The projection to the DTO runs on the filtered and sorted query, so paging by
            // PageNumber and PageSize happens in the database and not in memory.
            var resultToReturn = await PagedList<RequestPersonSalesGetDto>.CreateAsync(_mapper.ProjectTo<RequestPersonSalesGetDto>(query), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(resultToReturn, resultToReturn.TotalItems, "DataFound");
        }

        public override async Task<GeneralResponse> Register(RequestPersonSalesEditDto TRegister)
        {
            // A client may have only one request under review at a time. For example, if client 7
            // already has an UnderReview request, a new one for client 7 is refused before any
            // transaction starts.
            if (_commonUOW.RequestPersonSalesRepo.GetAll(a => a.ClientId == TRegister.ClientId && a.RequestPersonStatus == RequestPersonStatus.UnderReview).Any())
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["FoundRequestPending"]);
            }

            // The await using disposes the transaction on every return path, including the early
            // return after a failed approval response.
            await using ITransaction transaction = await _commonUOW.BeginTransactionAsync();

            try
            {
                var entity = _mapper.Map<RequestPersonSales>(TRegister);

                LogRowRegister(ref entity);

                _repo.Add(entity);

                // Saving first gives the new entity its Id, which the approval request needs in
                // order to point back to it.
                await _commonUOW.SaveAllAsync();

                // The transaction is passed in so that the approval request is created within the
                // same unit of work as the saved sales request.
                GeneralResponse response = await _approvalRequestManager.CreateApprovalRequestAsync(RequestType.CustomerLimitRequest, TRegister.ApprovalDetails, entity.Id, transaction);

                if (!response.Success)
                {
                    return response;
                }
                return _iGeneralResponseMessageService.SuccessMessage();
            }
            catch (Exception ex)
            {
                // Any exception becomes an error response carrying the exception message, so
                // callers get a GeneralResponse rather than a thrown exception.
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message);
            }
        }

        public async Task<GeneralResponse> Send(int id)
        {
            var checkFound = await _commonUOW.RequestPersonSalesRepo.GetByIdAsync(a => a.Id == id);
            if (checkFound is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }

            // بدء التراانزكشن
            await using ITransaction transaction = await _commonUOW.BeginTransactionAsync();
            try
            {
                // Sending moves an existing request into review. This is the same status that
                // Register checks when it looks for a pending request for the client.
                checkFound.RequestPersonStatus = RequestPersonStatus.UnderReview;

                LogRowEdit(ref checkFound);

                _repo.Update(checkFound);

                await _commonUOW.SaveAllAsync();

                // Unlike Register, no approval details are available here, so an empty string is
                // passed along with the request id.
                GeneralResponse response = await _approvalRequestManager.CreateApprovalRequestAsync(RequestType.CustomerLimitRequest, "", id, transaction);

                if (!response.Success)
                {
                    return response;
                }
                return _iGeneralResponseMessageService.SuccessMessage();
            }
            catch (Exception ex)
            {
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message);
            }
        }

        public override void Filter(ref IQueryable<RequestPersonSales> entities, RequestPersonSalesParam param)
        {
            // The predicate starts as true, so when no parameter is set it matches every row and
            // only the non-deleted condition applies.
            var predicate = PredicateBuilder.New<RequestPersonSales>(true);

            predicate.And(task => !task.IsDeleted);

            if (param.ClientId.HasValue)
            {
                predicate = predicate.And(request => request.ClientId == param.ClientId.Value);

            }

            if (param.SalesPersonId.HasValue)
            {
                predicate = predicate.And(request => request.CreatorId == param.SalesPersonId.Value);
            }

            // The date range is applied only when both ends are given, and both ends are
            // inclusive. A single DateFrom or DateTo alone is ignored.
            if (param.DateFrom.HasValue && param.DateTo.HasValue)
            {
                predicate = predicate.And(request => request.CreationTime >= param.DateFrom.Value && request.CreationTime <= param.DateTo.Value);

            }
            if (param.RequestPersonType.HasValue)
            {
                predicate = predicate.And(request => request.RequestPersonType == param.RequestPersonType.Value);
            }

            if (param.ClientName != null)
            {
                // This is a substring match on the client's AgentName, which relies on the Client
                // navigation being reachable from the query.
                predicate = predicate.And(request => request.Client.AgentName.Contains(param.ClientName));
            }

            if (param.RequestPersonStatus.HasValue)
            {
                predicate = predicate.And(request => request.RequestPersonStatus == param.RequestPersonStatus.Value);
            }

            // Users holding either of these role keys see only the requests they created
            // themselves. GetRequestCount repeats the same two checks so that its counts match
            // this list.
            if (_iRolePermission.CheckRoleFound("requestPersonSales.viewByCreate"))
            {
                predicate.And(o => o.CreatorId == _currentUser.Id);
            }
            if (_iRolePermission.CheckRoleFound("order.viewByAssign"))
            {
                predicate.And(o => o.CreatorId ==_currentUser.Id);
            }
            entities = entities.Where(predicate);
        }

        public override void Sort(ref IQueryable<RequestPersonSales> entities, RequestPersonSalesParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) &&
                !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(RequestPersonSales), "x");
                // FilterType must name a property or field of RequestPersonSales, otherwise
                // PropertyOrField throws. For example, FilterType "Cost" with SortType "desc"
                // gives OrderByDescending(x => x.Cost).
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(property, parameter);
                // Only the exact value "asc" sorts ascending. Any other non-empty SortType sorts
                // descending.
                var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Queryable has OrderBy overloads with and without a comparer. Requiring exactly
                // two parameters picks the overload without a comparer, and Single throws if the
                // match is not unique.
                var orderByMethod = typeof(Queryable).GetMethods()
                                        .Where(m => m.Name == methodOrder && m.GetParameters().Length == 2)
                                        .Single()
                                        .MakeGenericMethod(typeof(RequestPersonSales), property.Type);
                entities = (IQueryable<RequestPersonSales>)orderByMethod.Invoke(null, new object[] { entities, lambda });
            }
            else
            {
                // When FilterType or SortType is missing, the newest requests come first.
                entities = entities.OrderByDescending(a => a.CreationTime);
            }
        }

        public GeneralResponse GetRequestLookups()
        {
            var data = CommonExtenion.GetEnumList<RequestPersonStatus>();
            // The status enum list is wrapped under a data property so the client receives the
            // status values and their names as a lookup.
            return _iGeneralResponseMessageService.SuccessMessage(new { data });
        }

        public async Task<GeneralResponse> UpdateLimitDto(UpdateLimitDto updateLimitDto)
        {
            var request = await _commonUOW.RequestPersonSalesRepo.SingleOrDefaultAsync(a => a.Id == updateLimitDto.Id);
            if (request is null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }

            // The new status is tracked here but is only written by the SaveAllAsync call further
            // down.
            request.RequestPersonStatus = updateLimitDto.RequestPersonStatus;
            LogRowEdit(ref request);
            _commonUOW.RequestPersonSalesRepo.Update(request);

            if (updateLimitDto.RequestPersonStatus == RequestPersonStatus.Approved)
            {
                // The agent is found by matching AgentCode against the request's ClientId. If none
                // is found, the method returns before SaveAllAsync, so neither the status change
                // nor a limit change is saved by this call.
                var agentFound = await _commonUOW.AgentRepo.SingleOrDefaultAsync(a => a.AgentCode == request.ClientId);
                if (agentFound is null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
                }
                // The approved amount comes from the incoming DTO's Cost, not from the Cost stored
                // on the request.
                agentFound.CreditLimit = updateLimitDto.Cost;
                agentFound.UpdatedBy = _iCurrentUser.Id;
                agentFound.UpdatedDate = _iClockService.Now;
                _commonUOW.AgentRepo.Update(agentFound);
            }

            await _commonUOW.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public async Task<GeneralResponse> GetRequestCount()
        {
            IQueryable<RequestPersonSales> requestPersonSalesQ = _commonUOW.RequestPersonSalesRepo.GetAll(a => !a.IsDeleted);

            if (_iRolePermission.CheckRoleFound("requestPersonSales.viewByCreate"))
            {
                requestPersonSalesQ = requestPersonSalesQ.Where(o => o.CreatorId == _currentUser.Id);
            }
            if (_iRolePermission.CheckRoleFound("order.viewByAssign"))
            {
                requestPersonSalesQ = requestPersonSalesQ.Where(o => o.CreatorId == _currentUser.Id);
            }


            // Each count runs as its own database query over the same filtered base query.
            // Statuses other than the three listed are included in all but in none of the other
            // counts.
            var data = new
            {
                all = await requestPersonSalesQ.CountAsync(), // عدد الكل
                pending = await requestPersonSalesQ.CountAsync(a => a.RequestPersonStatus == RequestPersonStatus.UnderReview), //عدد تحت الموافقة
                approved = await requestPersonSalesQ.CountAsync(a => a.RequestPersonStatus == RequestPersonStatus.Approved), //عدد موافق عليه
                reject = await requestPersonSalesQ.CountAsync(a => a.RequestPersonStatus == RequestPersonStatus.Rejected), //عدد مرفوض 
            };

            return _iGeneralResponseMessageService.SuccessMessage(data);

        }





        public async Task<GeneralResponse> ViewRequest(int id)
        {
            // Client and its ClientGroup are included so the projection below can read group and
            // contact details. A deleted request or an unknown id yields no row.
            var requests = _commonUOW.RequestPersonSalesRepo.GetAll(a => a.IsDeleted == false && a.Id == id, a => a.Client, d => d.Client.ClientGroup);

            var request = await requests.Select(a => new
            {
                id = a.Id,
                customerName = a.Client.AgentName,
                externalPhotoPath = a.Client.ExternalPhotoPath,
                primaryPhoneNumber = a.Client.Mobile,
                taxNumber = a.Client.VATNumber,
                oldCreditLimit = a.Client.CreditLimit,
                cost = a.Cost,
                clientGroupName = a.Client.ClientGroup.NameAr,

            }).FirstOrDefaultAsync();

            if (request is not null)
            {
                return _iGeneralResponseMessageService.SuccessMessage(request);
            }
            // A missing or soft-deleted request returns the same not-found message that Send and
            // UpdateLimitDto use.
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);

        }



    }
}
