/*
 * Handles sales requests: listing, reading, creating, editing, soft-deleting, changing status,
 * counting by status and printing a PDF. Create and edit both price a request in the same order:
 * line totals first, then the request-level additional discount, then VAT and net price. Each
 * later step reads the totals the earlier one left on the master entity. Creating a request,
 * sending it and moving it to UnderReview all open a transaction on the shared unit of work and
 * pass it to the approval request manager. Listing and counting narrow the rows by the current
 * user's role permissions, so different users see different sets.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Business.Lookup;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Reporting.NETCore;
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Application.Business.Sales
{


    /// <summary>
    /// Builds on the generic entity business base, which supplies _repo, _mapper, _localizer,
    /// _iCurrentUser, _iClockService, the response service and the LogRow helpers for the master
    /// entity used below.
    /// </summary>
    public class SalesRequestBL : EntitiesBusinessCommon<SalesRequestMaster, SalesRequestDto, EditSalesRequestDto, SalesRequestParam>, ISalesRequestBL, IEntitiesBusinessCommon<SalesRequestMaster, SalesRequestDto, EditSalesRequestDto, SalesRequestParam>
    {
        /// <summary>
        /// Unit of work that exposes every repository used here and the transaction and save calls,
        /// so all writes in one method go through the same context.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        /// <summary>
        /// Used to check named permissions such as salesRequest.viewByCreate, which decide which
        /// rows Filter and SalesRequestCount keep.
        /// </summary>
        private readonly IRolePermission _iRolePermission;
        private readonly ICurrentUser _currentUser;
        /// <summary>
        /// Receives the id of a saved request together with the open transaction, so its approval
        /// rows are written inside the same transaction.
        /// </summary>
        private readonly IApprovalRequestManager _approvalRequestManager;
        /// <summary>
        /// Only used to find the web root folder that holds the report definition files.
        /// </summary>
        private readonly IWebHostEnvironment _iWebHostEnvironment;

        public SalesRequestBL(ICommonUOW commonUOW, IMapper mapper,
                      ICurrentUser accessor, ILogCustom logger,
                      IStringLocalizerCustom localizer,
                      global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage,
                      IClockService iClockService,
                      IInvoiceManager invoiceManager,
                      IRolePermission IRolePermission,
                      ICurrentUser currentUser,
                      IApprovalRequestManager approvalRequestManage,
                      IWebHostEnvironment iWebHostEnvironment)
          : base(commonUOW.SalesRequestMasterRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
            _iRolePermission = IRolePermission;
            _currentUser = currentUser;
            _approvalRequestManager = approvalRequestManage;
            _iWebHostEnvironment = iWebHostEnvironment;
        }

        /// <summary>
        /// Loads non-deleted requests with their client, location, details and sales person, then
        /// filters and sorts them. It projects them to SalesRequestDto and pages them, so only the
        /// requested page is read from the database.
        /// </summary>
        public override async Task<GeneralResponsePagination> Get(SalesRequestParam paginationParam)
        {
            var db = _repo.GetAll(a => !a.IsDeleted, d => d.SalesRequestDetails, c => c.Client, l => l.ClientLocation, s => s.SalesRequestDetails, f => f.SalsePerson, s => s.SalsePerson.Store);
            Filter(ref db, paginationParam);
            // Sorting runs before paging so that page boundaries follow the chosen order rather
            // than the database's default order.
            Sort(ref db, paginationParam);
            var pagingDb = await PagedList<SalesRequestDto>.CreateAsync(_mapper.ProjectTo<SalesRequestDto>(db), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(pagingDb, pagingDb.TotalItems, "DataFound");
        }

        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // Loads one request by id with its detail lines, each line's item and unit, the sales
            // person, the client and the location, as string include paths.
            var found = await _repo.GetByIdWithIncludeAsync(a => a.Id == id,
                "SalesRequestDetails"
                , "SalesRequestDetails.Item"
                , "SalesRequestDetails.Unit"
                , "SalsePerson"
                , "Client"
                , "ClientLocation"

                );
            var result = _mapper.Map<SalesRequestDto>(found);
            // When no row matches, found is null and mapping it gives null, which is reported as
            // not found.
            if (result == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }

        /// <summary>
        /// Creates a request inside a transaction. The request is tied to the current employee and
        /// that employee's store, priced, saved as UnderReview, and then handed to the approval
        /// manager.
        /// </summary>
        public override async Task<GeneralResponse> Register(EditSalesRequestDto input)
        {
            await using (var transaction = await _commonUOW.BeginTransactionAsync())
            {
                try
                {
                    // Only a null detail list is refused; an empty list passes and gives a request
                    // whose totals are all zero.
                    if (input.SalesRequestDetails == null)
                        return _iGeneralResponseMessageService.ErrorMessage(_localizer["MustAddSalesRequestDtails"], 400);

                    var SalesRequest = InitializeSalesRequest(input);

                    // Looks up the store of the non-deleted employee whose EmployeeCode equals the
                    // current user's EmployeeId; if there is no such employee, StoreId gets the
                    // default value.
                    SalesRequest.StoreId = (await _commonUOW.EmployeeRepo.GetAll(a => !a.IsDeleted && a.EmployeeCode == _currentUser.EmployeeId).Select(a => a.StoreId).FirstOrDefaultAsync());
                    SalesRequest.SalsePersonId = _currentUser.EmployeeId;
                    // The order of these three calls matters. The additional discount needs the
                    // line totals already summed into TotalPriceBeforVAT, and the net price needs
                    // the base after that discount.
                    SetSalesRequestDetailsAndTotals(SalesRequest);

                    ApplyAdditionalDiscount(SalesRequest);

                    CalculateNetPrice(ref SalesRequest);

                    SalesRequest.SalesRequestStatus = SalesRequestStatus.UnderReview;
                    _commonUOW.SalesRequestMasterRepo.Add(SalesRequest);
                    // Stamps creation data on the master after it is added and before saving; the
                    // detail lines were stamped inside SetSalesRequestDetailsAndTotals.
                    LogRowRegister(ref SalesRequest);
                    // Saving first gives SalesRequest.Id its database value, which the visit
                    // update and the approval request both need.
                    int RowAffected = await _commonUOW.SaveAllAsync();

                    // ✅ Update Visit Status (if visit exists)
                    if (RowAffected > 0 && SalesRequest.VisitId.HasValue && SalesRequest.VisitId.Value > 0)
                    {
                        // Only runs when at least one row was saved and the request points to a
                        // visit with a positive id.
                        await UpdateVisit(SalesRequest.VisitId.Value);
                    }
                    // Status was set to UnderReview just above, so a new request goes to the
                    // approval manager with the open transaction. The commit that follows this
                    // block is reached only for a Draft status.
                    if (SalesRequest.SalesRequestStatus != SalesRequestStatus.Draft)
                    {
                        var resultApprovalRequest = await _approvalRequestManager.CreateApprovalRequestAsync(RequestType.SalesRequest, input.ApprovalDetails, SalesRequest.Id, transaction);
                        if (!resultApprovalRequest.Success)
                        {
                            return resultApprovalRequest;
                        }
                        // Success here also requires that the first save wrote rows; otherwise a
                        // failregister error is returned.
                        if (RowAffected > 0)
                            return _iGeneralResponseMessageService.SuccessMessage(new { Id = SalesRequest.Id }, "", 200);
                        return _iGeneralResponseMessageService.ErrorMessage(_localizer["failregister"], 400);
                    }
                    await transaction.CommitAsync();
                    return _iGeneralResponseMessageService.SuccessMessage(new { Id = SalesRequest.Id }, "", 200);
                }
                catch (Exception ex)
                {
                    // Any exception in the steps above rolls back the whole transaction, including
                    // the request, its details and any visit change.
                    await transaction.RollbackAsync();
                    return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
                }
            }
        }
        /// <summary>
        /// Marks a visit plan detail as started. Any exception, including the one raised when no
        /// visit has this id, is caught and ignored, so the caller goes on either way.
        /// </summary>
        public async Task UpdateVisit(int visitId)
        {
            try
            {
                var visit = await _commonUOW.RepresentativeVisitPlanDetailRepo.GetAll(a => a.Id == visitId).FirstOrDefaultAsync();
                visit.Type = TypeStatusVisit.Start;
                await _commonUOW.SaveAllAsync();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves an existing request to UnderReview and asks the approval manager to create an
        /// approval request with empty approval details, inside one transaction.
        /// </summary>
        public async Task<GeneralResponse> Send(int id)
        {
            var checkFound = await _repo.GetByIdAsync(a => a.Id == id);

            // The existence check runs before the transaction is opened, so a missing id returns
            // without starting one.
            if (checkFound == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            await using (var transaction = await _commonUOW.BeginTransactionAsync())
            {
                try
                {

                    checkFound.SalesRequestStatus = SalesRequestStatus.UnderReview;


                    LogRowEdit(ref checkFound);
                    _repo.Update(checkFound);
                    await _commonUOW.SaveAllAsync();
                    var resultApprovalRequest = await _approvalRequestManager.CreateApprovalRequestAsync(RequestType.SalesRequest, "", id, transaction);
                    if (!resultApprovalRequest.Success)
                    {
                        return resultApprovalRequest;
                    }
                    return _iGeneralResponseMessageService.SuccessMessage();
                }
                catch (Exception ex)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
                }
            }
        }

        /// <summary>
        /// Maps the input onto the tracked request, details included, and reprices it through
        /// SaveEdit with isRegister false. Approved quantities on the lines are therefore kept
        /// rather than reset to the client quantities.
        /// </summary>
        public override async Task<GeneralResponse> Edit(int id, EditSalesRequestDto input)
        {
            try
            {
                var SalesRequest = await _commonUOW.SalesRequestMasterRepo.GetAll(x => x.Id == id, d => d.SalesRequestDetails).FirstOrDefaultAsync();

                if (SalesRequest == null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
                }
                _mapper.Map(input, SalesRequest);
                return await SaveEdit(SalesRequest, input.SalesRequestDetails, false);
            }
            catch (Exception ex)
            {
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
            }
        }

        /// <summary>
        /// Resets VAT to 15 and the three running totals to zero before repricing.
        /// SetSalesRequestDetailsAndTotals adds to these totals, so without the reset an edit would
        /// add the line values on top of the old totals.
        /// </summary>
        public async Task<GeneralResponse> SaveEdit(SalesRequestMaster SalesRequest, List<EditSalesRequestDetailDto> input, bool isRegister = true)
        {
            SalesRequest.AcutalVisitDate = SalesRequest.AcutalVisitDate;
            SalesRequest.VAT = 15; // Default VAT
            SalesRequest.TotalQuantity = 0;
            SalesRequest.TotalDiscount = 0;
            SalesRequest.TotalPriceBeforVAT = 0;
            // isRegister decides whether each line's ApprovedQuantity is overwritten by its
            // ClientQuantity or kept as it is.
            SetSalesRequestDetailsAndTotals(SalesRequest, isRegister);
            ApplyAdditionalDiscount(SalesRequest);
            CalculateNetPrice(ref SalesRequest);
            // ✅ تحديث سطر الطلبية
            LogRowEdit(ref SalesRequest);
            _commonUOW.SalesRequestMasterRepo.Update(SalesRequest);
            int SaveRowAffected = await _commonUOW.SaveAllAsync();

            // A save that writes no rows is reported as failedit.
            if (SaveRowAffected > 0)
                return _iGeneralResponseMessageService.SuccessMessage(new { Id = SalesRequest.Id }, "", 200);

            return _iGeneralResponseMessageService.ErrorMessage(_localizer["failedit"], 400);
        }

        /// <summary>
        /// Soft delete: the request and each of its loaded detail lines are flagged IsDeleted and
        /// stamped as edited, then saved together. No rows are removed.
        /// </summary>
        public override async Task<GeneralResponse> DeleteById(int id)
        {
            var found = await _commonUOW.SalesRequestMasterRepo.GetAll(x => x.Id == id, d => d.SalesRequestDetails).FirstOrDefaultAsync();

            if (found == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);

            found.IsDeleted = true;

            LogRowEdit(ref found);
            foreach (var item in found.SalesRequestDetails)
            {
                item.IsDeleted = true;
                // This is the local overload for detail lines, which stamps only the last-edit IP,
                // time and user.
                LogRowEdit(item);
            }
            _commonUOW.SalesRequestMasterRepo.Update(found);
            await _commonUOW.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Builds the lookup lists for the request screen: every DiscountType enum value as id and
        /// name, plus the active, non-deleted client groups and item groups with Arabic and English
        /// names.
        /// </summary>
        public GeneralResponse SalesRequestLookups()
        {

            try
            {

                var ch = new SalesRequestLookupsDto();

                // Names come from the enum member names, so renaming a member changes what the
                // client receives.
                ch.DiscountTypes = Enum.GetValues(typeof(Core.Entities.Order.DiscountType)).Cast<Core.Entities.Order.DiscountType>().Select(e => new EnumDto
                {
                    Id = (int)e,
                    Name = e.ToString()
                }).ToList();
                ch.ClientGroups = _commonUOW.ClientGroupRepo.GetAll(a => a.IsActive && !a.IsDeleted).Select(a => new global::Core.Common.Dto.BaseMainListDto() { Id = a.Id, NameAR = a.NameAr, NameEn = a.NameEn, }).ToList();
                ch.ItemGroups = _commonUOW.ItemGroupRepo.GetAll(a => a.IsActive && !a.IsDeleted).Select(a => new global::Core.Common.Dto.BaseMainListDto() { Id = a.Id, NameAR = a.NameAr, NameEn = a.NameEn, }).ToList();
                return _iGeneralResponseMessageService.SuccessMessage(ch);
            }

            catch (Exception ex)
            {
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);

            }
        }


        /// <summary>
        /// Maps the input to a new master entity and sets the actual visit date to the client visit
        /// date. It also sets VAT to 15 and zeroes the totals that the pricing steps add to.
        /// </summary>
        private SalesRequestMaster InitializeSalesRequest(EditSalesRequestDto input)
        {
            var SalesRequest = _mapper.Map<SalesRequestMaster>(input);
            SalesRequest.AcutalVisitDate = SalesRequest.ClientVisitDate;
            SalesRequest.VAT = 15; // Default VAT
            SalesRequest.TotalQuantity = 0;
            SalesRequest.TotalDiscount = 0;
            SalesRequest.TotalPriceBeforVAT = 0;
            return SalesRequest;
        }
        /// <summary>
        /// Prices each detail line and adds it to the master totals. A Cost discount is an amount
        /// for the whole line, while any other type is read as a percentage of price times approved
        /// quantity. Example, Cost: price 10, quantity 5, discount 5 gives a line value before VAT
        /// of 50 − 5 = 45; TotalQuantity grows by 5 and TotalDiscount by 5.
        /// </summary>
        private void SetSalesRequestDetailsAndTotals(SalesRequestMaster SalesRequest, bool isRegister = true)
        {
            foreach (var detail in SalesRequest.SalesRequestDetails)
            {
                // On register the approved quantity starts equal to the client's quantity; on edit
                // it keeps whatever value the mapping left.
                detail.ApprovedQuantity = isRegister ? detail.ClientQuantity : detail.ApprovedQuantity;
                decimal discount = (detail.DiscountType == Core.Entities.Order.DiscountType.Cost)
                    ? detail.Discount
                    : (detail.Price * detail.ApprovedQuantity * (detail.Discount / 100));
                decimal OrderPriceBeforVAT = (detail.Price * detail.ApprovedQuantity) - discount;

                SalesRequest.TotalQuantity += detail.ApprovedQuantity;
                SalesRequest.TotalDiscount += discount;
                SalesRequest.TotalPriceBeforVAT += OrderPriceBeforVAT;
                // Every line is stamped with creation data here, on edit as well as on register.
                LogRowRegister(detail);
            }
        }

        /// <summary>
        /// Applies the request-level discount to the summed line totals. A Cost discount is a fixed
        /// amount, Precentage is a share of TotalPriceBeforVAT, and any other type adds nothing.
        /// </summary>
        private void ApplyAdditionalDiscount(SalesRequestMaster SalesRequest)
        {
            decimal additionalDiscountAmount = SalesRequest.TotalAddDiscountType switch
            {
                Core.Entities.Order.DiscountType.Cost => SalesRequest.TotalAddDiscount,
                Core.Entities.Order.DiscountType.Precentage => SalesRequest.TotalPriceBeforVAT * (SalesRequest.TotalAddDiscount / 100),
                _ => 0
            };

            // TotalDiscount grows by the full additional amount even when the clamp below cuts it
            // short. Example, Cost: before-VAT 200 and additional discount 250 give
            // TotalPriceBeforVAT 0 and TotalDiscount raised by 250.
            SalesRequest.TotalDiscount += additionalDiscountAmount;
            SalesRequest.TotalPriceBeforVAT = Math.Max(SalesRequest.TotalPriceBeforVAT - additionalDiscountAmount, 0);
        }

        /// <summary>
        /// TotalTax is the VAT share of TotalPriceBeforVAT, and NetPrice multiplies the same base
        /// by one plus that share, so NetPrice equals TotalPriceBeforVAT plus TotalTax.
        /// </summary>
        private void CalculateNetPrice(ref SalesRequestMaster SalesRequest)
        {
            SalesRequest.TotalTax = SalesRequest.TotalPriceBeforVAT * (SalesRequest.VAT / 100);
            SalesRequest.NetPrice = SalesRequest.TotalPriceBeforVAT * (1 + (SalesRequest.VAT / 100));
        }


        /// <summary>
        /// Joins with AND every filter that the parameters supply, on top of the role-based limits,
        /// and applies the result as one Where. The predicate starts as true, so with no criteria
        /// every row passes.
        /// </summary>
        public override void Filter(ref IQueryable<SalesRequestMaster> entities, SalesRequestParam paginationParam)
        {
            var queryWhereBuilder = PredicateBuilder.New<SalesRequestMaster>(true);

            if (paginationParam.Id.HasValue)
            {
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => offerOrder.Id == paginationParam.Id.Value);
            }
            // Both creation-time bounds are inclusive; setting only one leaves the range open on
            // the other side.
            if (paginationParam.CreationTimeFrom is not null)
            {
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => offerOrder.CreationTime >= paginationParam.CreationTimeFrom.Value);
            }

            if (paginationParam.CreationTimeTo is not null)
            {
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => offerOrder.CreationTime <= paginationParam.CreationTimeTo.Value);
            }
            if (paginationParam.ClientId.HasValue)
            {
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => offerOrder.ClientId == paginationParam.ClientId.Value);
            }
            if (paginationParam.CityId.HasValue)
            {
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => offerOrder.Client.CityCode == paginationParam.CityId.Value);
            }
            if (paginationParam.RegionId.HasValue)
            {
                // Reaches the region through the client's city navigation, which filters on the
                // region of the client rather than of the request.
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => offerOrder.Client.CityCodeNavigation.RegionId == paginationParam.RegionId.Value);
            }
            if (paginationParam.SalesPersonId.HasValue)
            {
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => offerOrder.SalsePersonId == paginationParam.SalesPersonId.Value);
            }
            if (paginationParam.StoreId.HasValue)
            {
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => offerOrder.StoreId == paginationParam.StoreId.Value);
            }
            if (!string.IsNullOrWhiteSpace(paginationParam.ClientName))
            {
                // Matches client names that contain the text, not only exact names.
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => offerOrder.Client.AgentName.Contains(paginationParam.ClientName));
            }
            if (paginationParam.Status.HasValue)
            {
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => (int?)offerOrder.SalesRequestStatus == (int?)paginationParam.Status.Value);
            }

            // StatusList narrows to any of the listed statuses, and it is combined with AND with
            // the single Status filter above when both are given.
            if (paginationParam.StatusList.Any())
            {
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => paginationParam.StatusList.Contains(offerOrder.SalesRequestStatus.Value));
            }
            if (paginationParam.VisitDateFrom.HasValue)
            {
                queryWhereBuilder = queryWhereBuilder.And(offerOrder => offerOrder.AcutalVisitDate >= paginationParam.VisitDateFrom.Value);
            }

            if (paginationParam.VisitDateTo.HasValue)
            {
                queryWhereBuilder = queryWhereBuilder.And(SalesRequest => SalesRequest.AcutalVisitDate <= paginationParam.VisitDateTo.Value);
            }

            // Enable filter by DiscountPercentage
            if (paginationParam.DiscountPercentage.HasValue)
            {
                queryWhereBuilder = queryWhereBuilder.And(SalesRequest => SalesRequest.DiscountPercentage == paginationParam.DiscountPercentage.Value);
            }
            // With this permission a user sees only the requests they created.
            if (_iRolePermission.CheckRoleFound("salesRequest.viewByCreate"))
            {
                queryWhereBuilder.And(o => o.CreatorId == _currentUser.Id);
            }

            // With this permission only UnderReview requests are listed.
            if (_iRolePermission.CheckRoleFound("salesRequest.viewBySalesManager"))
            {
                queryWhereBuilder.And(o => (int?)o.SalesRequestStatus == (int?)SalesRequestStatus.UnderReview);
            }

            // Applies only to sales person users who hold the assign permission, limiting them to
            // requests assigned to their own employee id.
            if (_iCurrentUser.UserType == UserType.SalesPerson
                && _iRolePermission.CheckRoleFound("salesRequest.viewByAssign"))
            {
                queryWhereBuilder.And(o => o.SalsePersonId == _currentUser.EmployeeId);
            }

            entities = entities.Where(queryWhereBuilder);
        }

        /// <summary>
        /// When both FilterType and SortType are set, builds x =&gt; x.FilterType at run time and
        /// calls Queryable.OrderBy or OrderByDescending through reflection. Otherwise it sorts
        /// newest first by CreationTime.
        /// </summary>
        public override void Sort(ref IQueryable<SalesRequestMaster> entities, SalesRequestParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(SalesRequestMaster), "x");
                // FilterType must be the exact name of a property or field of SalesRequestMaster;
                // any other name makes this call throw.
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var orderByExpression = Expression.Lambda(property, parameter);

                // Only the exact string asc sorts ascending; any other SortType value sorts
                // descending.
                string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";

                // Queryable has two overloads of each order method, one taking a comparer; keeping
                // the one with two parameters leaves exactly one for Single.
                var resultExpression = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Where(m => m.GetParameters().Length == 2)
                    .Single();

                // The key type comes from the chosen member, so sorting works for any property
                // type without a case per type.
                var refinedMethod = resultExpression.MakeGenericMethod(typeof(SalesRequestMaster), property.Type);
                entities = (IQueryable<SalesRequestMaster>)refinedMethod.Invoke(null, new object[] { entities, orderByExpression });

            }
            else
            {
                entities = entities.OrderByDescending(a => a.CreationTime);
            }
        }
        /// <summary>
        /// Detail-line version of the creation stamp: creator and last modifier get the same IP,
        /// time and user id.
        /// </summary>
        private void LogRowRegister(SalesRequestDetail entity)
        {
            entity.IPDeviceCreaded
                            = entity.IPDeviceLastEdit
                            = _iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime
          = entity.CreationTime
          = _iClockService.Now;

            entity.CreatorId
          = entity.LastModifierId
          = _iCurrentUser.Id;
        }
        private void LogRowEdit(SalesRequestDetail entity)
        {
            entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _iCurrentUser.Id;
        }

        /// <summary>
        /// Reads one row per detail line of the request, with the master's totals repeated on every
        /// row. It then fills each row's main price from the client's price list and renders the
        /// PrintRequestSalesOrder report as PDF bytes.
        /// </summary>
        public async Task<byte[]> PrintReport(int id)
        {
            // The price list name is shown only when that price list has a positive discount;
            // otherwise it is blank.
            var data = await _commonUOW.SalesRequestDetailRepo.GetAll(a => a.SalesRequestMaster.Id == id, a => a.SalesRequestMaster, d => d.SalesRequestMaster.ClientLocation, d => d.SalesRequestMaster.Client, d => d.SalesRequestMaster.Client.ClientGroup, d => d.SalesRequestMaster.Client.PriceList, d => d.SalesRequestMaster.Client.CityCodeNavigation.Region, d => d.SalesRequestMaster.SalsePerson)
                .Select(a => new SaleOrderReportDto
                {
                    DeliveryDate = a.SalesRequestMaster.CreationTime,
                    ClientName = a.SalesRequestMaster.Client.AgentName,
                    PriceListId = a.SalesRequestMaster.Client.PriceListId,
                    PriceListName = (a.SalesRequestMaster.Client.PriceList.Discount > 0) ? a.SalesRequestMaster.Client.PriceList.Name : "",
                    ClientLocation = a.SalesRequestMaster.ClientLocation.Name,
                    SalsePerson = a.SalesRequestMaster.SalsePerson.EmployeeName,
                    Region = a.SalesRequestMaster.Client.CityCodeNavigation.Region.NameAr,
                    OdooId = a.SalesRequestMaster.Client.OdooId,
                    ClientGroup = a.SalesRequestMaster.Client.ClientGroup.NameAr,
                    TotalQuantity = a.SalesRequestMaster.TotalQuantity,
                    ItemName = a.Item.ServiceName,
                    Price = a.Price,
                    Net = a.SalesRequestMaster.NetPrice,
                    VAT = a.SalesRequestMaster.TotalTax,
                    TotalDiscount = a.SalesRequestMaster.TotalDiscount,
                    Total = a.SalesRequestMaster.TotalPriceBeforVAT + a.SalesRequestMaster.TotalDiscount,
                    TotalPriceBeforVAT = a.SalesRequestMaster.TotalPriceBeforVAT,
                    SKU = "VZ" + a.Item.SKU,
                    UnitName = a.Unit.NameAr,
                    ItemId = a.ItemId,
                    Quantity = a.ApprovedQuantity,
                    CreationDate = a.CreationTime,
                    PrintDate = _iClockService.UtcNow,
                    ////////عرض برقم الطلبية
                    Id = a.SalesRequestMaster.Id,
                    //عرض رسالة بأن السعر مجانا فى حالة كإن المنتج مجاناً 
                    Notes = a.IsFree ? "مجانى" : "",
                    //هنعرض نسبة الخصم ونضمن الفواصل العشرية بقت
                    PrecentageDiscount = (
                                            (a.SalesRequestMaster.TotalDiscount / (a.SalesRequestMaster.TotalPriceBeforVAT + a.SalesRequestMaster.TotalDiscount)) * 100
                                        ).ToString("0.##")



                })
                .ToListAsync();

            data = await GetMainPrice(data);

            List<ReportParameter> reportParams = new List<ReportParameter>();
            var result = Report("PrintRequestSalesOrder.rdl", data, reportParams, "PDF");
            return result;
        }
        /// <summary>
        /// Fills MainPrice from the price list of the first row. All rows come from one request and
        /// so from one client, so that first row's price list stands for all of them.
        /// </summary>
        private async Task<List<SaleOrderReportDto>> GetMainPrice(List<SaleOrderReportDto> items)
        {
            // A null or empty list, or a client without a price list, is returned unchanged.
            if (items == null || items.Count == 0) return items;

            var priceListId = items[0].PriceListId;

            if (!priceListId.HasValue)
                return items;

            var priceList = await _commonUOW.PriceListDetailRepo.GetAll(a => a.PriceListMasterId == priceListId).ToListAsync();

            // If the price list holds several rows for one item, the first one read wins.
            var priceListDict = priceList
                        .GroupBy(p => p.ItemId)
                        .ToDictionary(g => g.Key, g => g.First().ItemPrice);



            foreach (var item in items)
            {
                // Rows whose item has no entry in the price list keep MainPrice as it was.
                if (item.ItemId.HasValue && priceListDict.TryGetValue(item.ItemId.Value, out var mainPrice))
                {
                    item.MainPrice = mainPrice;
                }
            }

            return items;
        }


        /// <summary>
        /// Loads an RDL definition from the reports folder under the web root, binds the data to a
        /// data source named DsReport, applies any parameters and renders it to bytes in the
        /// requested format.
        /// </summary>
        private byte[] Report(string reportName, object dataset, List<ReportParameter> reportParams = null, string type = "PDF")
        {

            LocalReport lr = new LocalReport();
            string path = Path.Combine(_iWebHostEnvironment.WebRootPath, "reports", reportName);

            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                lr.LoadReportDefinition(fs);
                // The data source name has to match the dataset name inside the report definition
                // for the data to appear.
                lr.DataSources.Add(new ReportDataSource("DsReport", dataset));
                if (reportParams != null)
                {
                    lr.SetParameters(reportParams);
                }
                return lr.Render(type);

            }
        }
        /// <summary>
        /// Counts requests per status in one query, after applying the same role limits as Filter
        /// plus a store limit for store keepers who hold the salesOrderStore assign permission.
        /// </summary>
        public async Task<GeneralResponse> SalesRequestCount()
        {
            try
            {
                // AsNoTracking fits here because the query only reads counts and changes no
                // entities.
                var query = _commonUOW.SalesRequestMasterRepo.GetAll(a => !a.IsDeleted)
                    .AsNoTracking();

                if (_iRolePermission.CheckRoleFound("salesRequest.viewByCreate"))
                {
                    query = query.Where(o => o.CreatorId == _currentUser.Id);
                }

                if (_iRolePermission.CheckRoleFound("salesRequest.viewBySalesManager"))
                {
                    query = query.Where(o =>
                        (int?)o.SalesRequestStatus == (int?)SalesRequestStatus.UnderReview
                    );
                }

                if (_iCurrentUser.UserType == UserType.SalesPerson
                    && _iRolePermission.CheckRoleFound("salesRequest.viewByAssign"))
                {
                    query = query.Where(o => o.SalsePersonId == _currentUser.EmployeeId);
                }

                if (_iCurrentUser.UserType == UserType.StoreKepper
                    && _iRolePermission.CheckRoleFound("salesOrderStore.viewByAssign"))
                {
                    query = query.Where(o => o.StoreId == _currentUser.StoreId);
                }

                // Grouping on the constant 1 puts every remaining row in one group, so all counts
                // come from one database round trip. With no rows there is no group, and
                // FirstOrDefault returns null.
                var grouped = await query.GroupBy(a => 1)
                    .Select(g => new
                    {
                        Draft = g.Count(a => (int?)a.SalesRequestStatus == (int?)SalesRequestStatus.Draft),
                        Pending = g.Count(a => (int?)a.SalesRequestStatus == (int?)SalesRequestStatus.Pending),
                        UnderReview = g.Count(a => (int?)a.SalesRequestStatus == (int?)SalesRequestStatus.UnderReview),
                        Approved = g.Count(a => (int?)a.SalesRequestStatus == (int?)SalesRequestStatus.Approved),
                        Assign = g.Count(a => (int?)a.SalesRequestStatus == (int?)SalesRequestStatus.Assign),
                        Cancel = g.Count(a => (int?)a.SalesRequestStatus == (int?)SalesRequestStatus.Cancel),
                        RepareOrder = g.Count(a => (int?)a.SalesRequestStatus == (int?)SalesRequestStatus.Approved || (int?)a.SalesRequestStatus == (int?)SalesRequestStatus.RepareOrder),
                        Finished = g.Count(a => (int?)a.SalesRequestStatus == (int?)SalesRequestStatus.Finished),
                        ChangeQuantity = g.Count(a => (int?)a.SalesRequestStatus == (int?)SalesRequestStatus.ChangeQuantity),
                        All = g.Count()
                    })
                    .FirstOrDefaultAsync();

                // When no rows match the filters, every count is returned as zero with the same
                // names as a normal result.
                if (grouped == null)
                    return _iGeneralResponseMessageService.SuccessMessage(new
                    {
                        Draft = 0,
                        Pending = 0,
                        UnderReview = 0,
                        Approved = 0,
                        ChangeQuantity = 0,
                        Assign = 0,
                        RepareOrder = 0,
                        Cancel = 0,
                        Finished = 0,
                        All = 0
                    });

                return _iGeneralResponseMessageService.SuccessMessage(new
                {
                    grouped.Draft,
                    grouped.Pending,
                    grouped.UnderReview,
                    grouped.Approved,
                    grouped.ChangeQuantity,
                    grouped.Assign,
                    grouped.RepareOrder,
                    grouped.Cancel,
                    grouped.Finished,
                    grouped.All
                });

            }
            catch (Exception ex)
            {
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
            }
        }
        /////////////////////////////////Change Order Credit Status/////////////////////////////////////////
        public async Task<GeneralResponse> ChangeStatus(ChangeRequestStatusDto dto)
        {
            // Sets a new status inside a transaction. A move to UnderReview first requires the
            // request's net price not to exceed the client's credit limit, and then creates an
            // approval request.
            await using (var transaction = await _commonUOW.BeginTransactionAsync())
            {
                try
                {
                    // The client is loaded together with the request because its CreditLimit is
                    // needed for the check below.
                    var result = await _commonUOW.SalesRequestMasterRepo.SingleOrDefaultAsync(a => a.Id == dto.Id, s => s.Client);

                    if (result == null)
                        return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);

                    // ✅ نتحقق من حد الائتمان
                    if (dto.Status == SalesRequestStatus.UnderReview)
                    {
                        var netPrice = result.NetPrice;
                        var creditLimit = result.Client.CreditLimit;

                        // Example: with net price 1,200 and credit limit 1,000 the change is
                        // refused; a net price equal to the limit passes.
                        if (netPrice > creditLimit)
                        {
                            // Unlike the other errors, this message is the literal key and not a
                            // localized text.
                            return _iGeneralResponseMessageService.ErrorMessage("ClientLimitLessNet", 400);
                        }
                    }

                    // ✅ تحديث حالة الطلب
                    result.SalesRequestStatus = dto.Status;
                    _commonUOW.SalesRequestMasterRepo.Update(result);
                    bool value = await _commonUOW.SalesRequestMasterRepo.SaveAllAsync(false);
                    // ✅ إنشاء طلب اعتماد الفاتورة
                    if (result.SalesRequestStatus == SalesRequestStatus.UnderReview)
                    {
                        var invoiceApprovalRequest = await _approvalRequestManager.CreateApprovalRequestAsync(RequestType.SalesRequest, "", result.Id, transaction);
                        if (!invoiceApprovalRequest.Success)
                        {
                            return invoiceApprovalRequest;
                        }
                        if (value)
                        {
                            return _iGeneralResponseMessageService.SuccessMessage();
                        }
                        else
                        {
                            return _iGeneralResponseMessageService.ErrorMessage(_localizer["failregister"], 400);
                        }
                    }

                    // ✅ نهاية الترانزاكشن
                    await transaction.CommitAsync();

                    return _iGeneralResponseMessageService.SuccessMessage();
                }
                catch (Exception ex)
                {
                    // An exception rolls back the status change and anything the approval manager
                    // wrote in this transaction.
                    await transaction.RollbackAsync();
                    return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
                }
            }
        }
        /// <summary>
        /// Returns one request's header fields and its detail lines, then adds to each line the
        /// list of large units defined for its item, with their conversion factors.
        /// </summary>
        public async Task<GeneralResponse> GetOrderDetail(int id)
        {
            var data = await _repo.GetAll(a => a.Id == id, s => s.SalesRequestDetails).Select(a => new
            {
                id = a.Id,
                clientName = a.Client.AgentName,
          clientId = a.ClientId,
                TotalAddDiscount = a.TotalAddDiscount,
               TotalAddDiscountType =  a.TotalAddDiscountType,
                OfferOrderStatus = a.SalesRequestStatus,
                SalesRequestStatus = a.SalesRequestStatus,
                OfferOrderStatusName = a.SalesRequestStatus.ToString(),
                ClientLocationId = a.ClientLocationId,
                ClientVisitDate = a.ClientVisitDate,
                AcutalVisitDate = a.AcutalVisitDate,
                SalsePersonId = a.SalsePersonId,
                Notes = a.Notes,
                // الشروط تطبق من الطلبية
                Terms = a.Terms,
                ChangeQuantityMessage = a.ChangeQuantityMessage,

                details = a.SalesRequestDetails.Select(x => new SalesRequestDetailListDto
                {
                    Id = x.Id,
                    ItemId = x.ItemId,
             ClientQuantity = x.ClientQuantity,
                    Quantity = x.ApprovedQuantity,
                    Discount = x.Discount,
                    DiscountType = x.DiscountType,
                    SalesRequestMasterId = x.SalesRequestMasterId,
                    UnitId = x.UnitId,
                    Price = x.Price,

                })
                ,
            }
                ).FirstOrDefaultAsync();
            if (data == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
            // Runs one unit query per detail line, one after another, after the main query has
            // finished.
            foreach (var detail in data.details)
            {
                var itemId = detail.ItemId;

                // Each unit entry is built from the item's service unit rows, using the large
                // unit's id and Arabic name.
                var units = _commonUOW.ServiceUnitRepo.GetAll(x => x.ItemId == itemId)
                    .Select(x => new UnitList
                    {
                        Id = x.LargeUnitId,
                        Name = x.LargeUnit.NameAr,
                        ConversionFactor = x.ConversionFactor,

                    })
                    .ToList();

                detail.Units = units;
            }
            return _iGeneralResponseMessageService.SuccessMessage(data);
        }

    }
}
