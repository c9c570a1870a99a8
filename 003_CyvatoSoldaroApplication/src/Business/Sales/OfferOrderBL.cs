/*
 * Manages offer orders, each a master row with detail lines, for sales staff. It covers paged and
 * single reads, a count by status for the current salesperson, create, edit, soft delete, and
 * status changes that add a history row. Reads use the inherited _repo or the _commonUOW
 * repositories, with explicit includes and AutoMapper mapping. Register and SaveEdit rebuild
 * totals through three helper steps in a fixed order, then save through the unit of work. The
 * remaining methods serve pickers: clients by group, locations by client, items by item group, and
 * enum and group lookups.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Core.Common;
using Core.Common.Dto;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;

namespace Cyvato.Soldaro.Application.Business.Sales;

public partial class OfferOrderBL : EntitiesBusinessCommon<OfferOrderMaster, OfferOrderDto, EditOfferOrderDto, OfferOrderParam>
    , IOfferOrderBL
{
    #region Fields

    /// <summary>
    /// Gives access to the offer order, history, employee, agent, item and group repositories, and
    /// to the shared SaveAllAsync that commits tracked changes.
    /// </summary>
    private readonly ICommonUOW _commonUOW;
    private readonly IInvoiceManager _invoiceManager;
    private readonly IRolePermission _iRolePermission;
    private readonly ICurrentUser _currentUser;
    private readonly IWebHostEnvironment _iWebHostEnvironment;


    #endregion

    /// <summary>
    /// The base class receives commonUOW.OfferOrderMasterRepo, and Get and GetByIdAsync reach it
    /// through the inherited _repo. The other methods use _commonUOW.OfferOrderMasterRepo directly.
    /// </summary>
    public OfferOrderBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger,
        IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage,
        IClockService iClockService, IInvoiceManager invoiceManager, IRolePermission IRolePermission, ICurrentUser currentUser, IWebHostEnvironment iWebHostEnvironment = null)
        : base(commonUOW.OfferOrderMasterRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
    {
        _commonUOW = commonUOW;
        _invoiceManager = invoiceManager;
        _iRolePermission = IRolePermission;
        _currentUser = currentUser;
        _iWebHostEnvironment = iWebHostEnvironment;
    }
    public override async Task<GeneralResponsePagination> Get(OfferOrderParam paginationParam)
    {
        // Only rows that are not soft-deleted are listed. Each lambda after the filter names a
        // navigation to include, such as the salesperson's store and the shipping truck's driver.
        var list = _repo.GetAll(a => !a.IsDeleted,
            d => d.OfferOrderDetails, c=>c.Client,l=>l.ClientLocation, s => s.OfferOrderDetails, f => f.SalsePerson, s => s.SalsePerson.Store,d=>d.ShippingTruck.TruckDriver);
        // Filter and Sort replace the query through ref. Both run before the projection, so paging
        // applies to the filtered and sorted set.
        Filter(ref list, paginationParam);
        Sort(ref list, paginationParam);
        // ProjectTo turns the query into an OfferOrderDto projection before PagedList.CreateAsync
        // cuts out the page for PageNumber and PageSize.
        var pageList = await PagedList<OfferOrderDto>.CreateAsync(_mapper.ProjectTo<OfferOrderDto>(list), paginationParam.PageNumber, paginationParam.PageSize);
        var s =  _iGeneralResponseMessageService.SuccessMessagePagination(pageList, pageList.TotalItems, "DataFound");
        return s;
    }
    public override async Task<GeneralResponse> GetByIdAsync(int id)
    {
        // Includes are given as string paths. The dotted forms, such as "OfferOrderDetails.Item",
        // load the item and unit of each detail line.
        var obj = await _repo.GetByIdWithIncludeAsync(a => a.Id == id, 
            nameof(OfferOrderMaster.OfferOrderDetails),
            nameof(OfferOrderMaster.ShippingTruck), 
            nameof(OfferOrderMaster.Client),
            nameof(OfferOrderMaster.ClientLocation),
            $"{nameof(OfferOrderMaster.OfferOrderDetails)}.{nameof(OfferOrderDetail.Item)}",
            $"{nameof(OfferOrderMaster.OfferOrderDetails)}.{nameof(OfferOrderDetail.Unit)}",
            nameof(OfferOrderMaster.SalsePerson),
            nameof(OfferOrderMaster.CancelReason));
            var dto = _mapper.Map<OfferOrderDto>(obj);
        // If no row matches, AutoMapper maps the null entity to a null dto, so this check is how a
        // missing id becomes a 400 "notfound" response.
        if (dto == null)
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        return _iGeneralResponseMessageService.SuccessMessage(dto);
    }
    #region Get Related OfferOrder Details

    public async Task<GeneralResponse> GetOrderDetail(int id)
    {
            RelatedOfferOrderDetailDto ooData = new RelatedOfferOrderDetailDto();

        // Uses the same loading as GetByIdAsync, except that CancelReason is not included.
        var offerOrder = await _commonUOW.OfferOrderMasterRepo.GetByIdWithIncludeAsync(a => a.Id == id, 
            nameof(OfferOrderMaster.OfferOrderDetails),
            nameof(OfferOrderMaster.ShippingTruck), 
            nameof(OfferOrderMaster.Client),
            nameof(OfferOrderMaster.ClientLocation),
            $"{nameof(OfferOrderMaster.OfferOrderDetails)}.{nameof(OfferOrderDetail.Item)}",
            $"{nameof(OfferOrderMaster.OfferOrderDetails)}.{nameof(OfferOrderDetail.Unit)}",
            nameof(OfferOrderMaster.SalsePerson));
            var dto = _mapper.Map<OfferOrderDto>(offerOrder);
        if (dto == null)
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        // Only the OfferOrderMaster part of the wrapper is filled in here.
        ooData.OfferOrderMaster = dto;

        return _iGeneralResponseMessageService.SuccessMessage(ooData);
    }

    #endregion

    #region Count

    public async Task<GeneralResponse> OfferOrderCount()
    {
        var currentEmployee = _currentUser.EmployeeId;
        CountOrderOfferDto customerOrderCounter = new CountOrderOfferDto();

        // Requires the caller to be linked to an employee; otherwise it returns 400 before any
        // query runs.
        if (currentEmployee == null)
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["shouldbeemployee"], 400);

        // Loads only the status and delivery type of every order whose salesperson is the current
        // employee, with no IsDeleted filter. Counting then happens in memory on this small list.
        // For example, with 2 Pending, 1 Approved and 1 Cancel orders, Total is 4, AllProcessing
        // 2, AllApproval 1 and AllRejected 1. A status outside these three adds only to Total.
        var query = await _commonUOW.OfferOrderMasterRepo.GetAll().Where(a => a.SalsePersonId == currentEmployee).AsNoTracking().Select(a => new
        {
            customerOrderStatus = a.OfferOrderStatus,
            deliveryType = a.DeliveryType,
        }).ToListAsync();
        //count all
        customerOrderCounter.Total = query.Count;

        //count all processing
        customerOrderCounter.AllProcessing = query.Where(a => a.customerOrderStatus == OfferOrderStatus.Pending).Count();

        //count all Approval
        customerOrderCounter.AllApproval = query.Where(a => a.customerOrderStatus == OfferOrderStatus.Approved).Count();

        //count all Rejected
        customerOrderCounter.AllRejected = query.Where(a => a.customerOrderStatus == OfferOrderStatus.Cancel).Count();

        //count all A la carte
        customerOrderCounter.AlaCrate = query.Where(a => a.deliveryType == DeliveryType.AlaCrate).Count();

        //count all Park Sales
        customerOrderCounter.ParkSales = query.Where(a => a.deliveryType == DeliveryType.ParkSales).Count();

        return _iGeneralResponseMessageService.SuccessMessage(customerOrderCounter);
    }

    #endregion
    public async Task<GeneralResponse> GetOfferOrderStoreCount()
    {
        return _iGeneralResponseMessageService.SuccessMessage(null);
    }

    public override async Task<GeneralResponse> Register(EditOfferOrderDto input)
    {
        try
        {
            // Builds the new master from the input. The store and salesperson are then set from
            // the current user rather than from the input.
            var offerOrder = InitializeOfferOrder(input);
            // Takes the store of the non-deleted employee whose EmployeeCode equals the caller's
            // EmployeeId. If there is no such employee, StoreId gets the default value of its
            // type.
            offerOrder.StoreId = (await _commonUOW.EmployeeRepo.GetAll(a => !a.IsDeleted && a.EmployeeCode == _currentUser.EmployeeId).Select(a => a.StoreId).FirstOrDefaultAsync());

            var currentEmployee = _currentUser.EmployeeId;
            offerOrder.SalsePersonId = currentEmployee;

            // The order matters: detail lines and totals first, then the additional discount, then
            // the net price, which is the same order SaveEdit uses.
            SetOfferOrderDetailsAndTotals(offerOrder);
            ApplyAdditionalDiscount(offerOrder);
            CalculateNetPrice(ref offerOrder);

            _commonUOW.OfferOrderMasterRepo.Add(offerOrder);
            LogRowRegister(ref offerOrder);

            // A result greater than zero means at least one row was written. Zero returns
            // "failedit". Any exception in the try becomes a 400 carrying ex.Message.
            if (await _commonUOW.SaveAllAsync() > 0)
            {
                return _iGeneralResponseMessageService.SuccessMessage(new { Id = offerOrder.Id });
            }
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["failedit"], 400);
        }
        catch (Exception ex)
        {
            return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
        }
    }
    
    public override async Task<GeneralResponse> Edit(int id, EditOfferOrderDto input)
    {
        try
        {

            // Includes the existing detail lines so SaveEdit works on the tracked collection, not
            // a fresh one.
            var offerOrder = await _commonUOW.OfferOrderMasterRepo.GetAll(x => x.Id == id,d=>d.OfferOrderDetails).FirstOrDefaultAsync();

            if (offerOrder == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);

            // Copies the input onto the tracked entity. The detail list is also passed on to
            // SaveEdit, with isRegister set to false.
            _mapper.Map<EditOfferOrderDto, OfferOrderMaster>(input, offerOrder);

            return await SaveEdit(offerOrder, input.OfferOrderDetails, false);
        }
        catch (Exception ex)
        {
            return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
        }
    }

    public async Task<GeneralResponse> SaveEdit(OfferOrderMaster offerOrder, List<EditOfferOrderDetailDto> input, bool isRegister = true)
    {
        offerOrder.AcutalVisitDate = offerOrder.AcutalVisitDate;
        // VAT is set to 15 on every edit, whatever value was stored.
        offerOrder.VAT = 15;
        offerOrder.OfferOrderStatus = offerOrder.OfferOrderStatus;     
        // The three totals are reset to zero so the helper steps below start from zero instead of
        // from the stored totals.
        offerOrder.TotalQuantity = 0;
        offerOrder.TotalDiscount = 0;
        offerOrder.TotalPriceBeforVAT = 0;

        SetOfferOrderDetailsAndTotals(offerOrder, isRegister);
        ApplyAdditionalDiscount(offerOrder);
        CalculateNetPrice(ref offerOrder);

        LogRowEdit(ref offerOrder);
        _commonUOW.OfferOrderMasterRepo.Update(offerOrder);

        if (await _commonUOW.SaveAllAsync() > 0)
        {
            return _iGeneralResponseMessageService.SuccessMessage(new { Id = offerOrder.Id });
        }
        return _iGeneralResponseMessageService.ErrorMessage(_localizer["failedit"], 400);
    }
    #region cancel
    public async Task<GeneralResponse> CancelOrderAsync(CancelOfferOrderDto dto)
    {
        // The cancel reason is checked before the order, so a bad reason id gives
        // "CancelReasonNotFound" even if the order id is also wrong.
        var cancelReason = await _commonUOW.CancelReasonRepo.GetByIdAsync(dto.CancelReasonId);
        if (cancelReason == null)
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["CancelReasonNotFound"], 400);

        var offerOrder = await _commonUOW.OfferOrderMasterRepo.GetByIdAsync(dto.Id);

        if (offerOrder == null)
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);


        var history = new OfferOrderHistory()
        {
            OfferOrderId = offerOrder.Id,
            OldStatus = offerOrder.OfferOrderStatus,
            NewStatus = OfferOrderStatus.Cancel
        };

        LogRowRegister(history);
        _commonUOW.OfferOrderHistoryRepo.Add(history);

        offerOrder.OfferOrderStatus = OfferOrderStatus.Cancel;
        offerOrder.CancelReasonId = dto.CancelReasonId;

        _commonUOW.OfferOrderMasterRepo.Update(offerOrder);
        // Saves through the order repository. The save result is not checked, and success is
        // returned either way.
        await _commonUOW.OfferOrderMasterRepo.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage();
    }
    #endregion
    public async Task<GeneralResponse> ChangeStatus(ChangeStatusDto dto)
    {
        
        var offerOrder = await _commonUOW.OfferOrderMasterRepo.GetByIdWithIncludeAsync(a => a.Id == dto.Id, nameof(OfferOrderMaster.OfferOrderDetails));

        if (offerOrder == null)
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);

        var history = new OfferOrderHistory()
        {
            OfferOrderId = offerOrder.Id,
            OldStatus = offerOrder.OfferOrderStatus,
            NewStatus = dto.Status
        };

        LogRowRegister(history);
        offerOrder.OfferOrderStatus = dto.Status;

        _commonUOW.OfferOrderHistoryRepo.Add(history);
        _commonUOW.OfferOrderMasterRepo.Update(offerOrder);
        await _commonUOW.OfferOrderMasterRepo.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage();
    }

    #region Delete

    public override async Task<GeneralResponse> DeleteById(int id)
    {
        // Loads the details with the master so the loop below can soft-delete each of them.
        var obj =await _commonUOW.OfferOrderMasterRepo.GetAll(x => x.Id == id,d=>d.OfferOrderDetails).FirstOrDefaultAsync();

        if (obj == null)
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);

        // Deletion only sets IsDeleted on the master and on each detail line; no row is removed.
        // Get excludes such masters.
        obj.IsDeleted = true;
        LogRowEdit(ref obj);

        foreach (var item in obj.OfferOrderDetails)
        {

            item.IsDeleted = true;
            LogRowEdit(item);
        }
        _commonUOW.OfferOrderMasterRepo.Update(obj);
        await _commonUOW.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage();
    }
    #endregion

    public GeneralResponse GetHistoryByOfferOrderId(int offerOrderId)
    {
        // Loads the history of one order together with its creator and last modifier.
        var list = _commonUOW.OfferOrderHistoryRepo.GetAll(i => i.OfferOrderId == offerOrderId
        ,u => u.Creator, m => m.LastModifier);

        if (list == null)
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);

        // The result is an unexecuted projection. A missing order gives an empty list rather than
        // the "notfound" branch.
        var listToReturn = _mapper.ProjectTo<OfferOrderHistoryDto>(list);
        return _iGeneralResponseMessageService.SuccessMessage(listToReturn);
    }
    public GeneralResponse GetClientsBasedGroup(List<int> groupIds)
    {
        try
        {

            var predicate = PredicateBuilder.New<TbAgent>();

            // A null ClientGroupId is compared as 0, so agents without a group match only when
            // groupIds contains 0. Inactive or deleted agents never match.
            predicate = predicate
                .And(x => x.IsActive && !x.IsDeleted && groupIds.Contains(x.ClientGroupId ?? 0))
                ;

            // Returns AgentCode as Id and AgentName as Name. An empty groupIds gives an empty
            // list.
            var query = _commonUOW.AgentRepo.GetAll(predicate).Select(x => new BaseListDto { Id = x.AgentCode, Name = x.AgentName }).ToList();

            return _iGeneralResponseMessageService.SuccessMessage(query);

        }
        catch (Exception ex)
        {
            return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
        }
    }
    public GeneralResponse GetClientLocationBasedOnClient(List<int> clientIds)
    {
        try
        {
            var predicate = PredicateBuilder.New<TbAgentLocation>();

            // Matches locations whose AgentCode is in clientIds, with no active or deleted filter.
            predicate = predicate
                .And(x => clientIds.Contains(x.AgentCode))
                ;

            var query = _commonUOW.AgentLocationRepo.GetAll(predicate).Select(x => new { Id = x.AgentLocationCode,x.Name,x.Address }).ToList();

            return _iGeneralResponseMessageService.SuccessMessage(query);

        }
        catch (Exception ex)
        {
            return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
        }
    }
    public GeneralResponse GetItemBasedOnItemGroup(List<int> itemGroupIds)
    {
        try
        {
            // Items with a null ItemGroupId cannot equal any listed id, so they are left out along
            // with deleted items.
            var query = _commonUOW.StoreItemRepo.GetAll(x => !x.IsDeleted && itemGroupIds.Contains(x.ItemGroupId.Value))
                .Select(x => new BaseMainListDto { Id = x.Id, NameAR = x.NameAr, NameEn = x.NameEn })
                .ToList();

            return _iGeneralResponseMessageService.SuccessMessage(query);

        }
        catch (Exception ex)
        {
            return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
        }
    }
    public GeneralResponse OfferOrderLookups()
    {
        try
        {
            // Create a new instance of OfferOrderLookupsDto
            var result = new OfferOrderLookupsDto();

            // Populate OfferOrderStatuses using reflection
            result.OfferOrderStatuses = Enum.GetValues(typeof(OfferOrderStatus))
            .Cast<OfferOrderStatus>()
            .Select(e => new EnumDto { Id = (int)e, Name = e.ToString() })
            .ToList();


            // Lists every DiscountType value as an Id and Name pair in the same way as the
            // statuses above.
            result.DiscountTypes = Enum.GetValues(typeof(DiscountType))
                .Cast<DiscountType>()
             .Select(e => new EnumDto { Id = (int)e, Name = e.ToString() })
             .ToList();


            // Both group lists include only active groups that are not deleted, with Arabic and
            // English names.
            result.ClientGroups = _commonUOW.ClientGroupRepo.GetAll(a => a.IsActive && !a.IsDeleted)
               .Select(a => new BaseMainListDto { Id = a.Id, NameAR = a.NameAr, NameEn = a.NameEn }).ToList();

            result.ItemGroups = _commonUOW.ItemGroupRepo.GetAll(a => a.IsActive && !a.IsDeleted)
                .Select(a => new BaseMainListDto { Id = a.Id, NameAR = a.NameAr, NameEn = a.NameEn }).ToList();

            return _iGeneralResponseMessageService.SuccessMessage(result);
        }
        catch (Exception ex)
        {
            return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
        }
    }
}
