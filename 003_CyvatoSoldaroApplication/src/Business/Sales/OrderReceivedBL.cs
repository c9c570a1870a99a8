/*
 * Manages goods-received records that are delivered against an offer order: it lists, filters and
 * sorts them, creates, edits and soft-deletes them, changes their truck status and prints a
 * delivery report. Creating, editing and deleting a receipt also adds or subtracts its line
 * quantities in the matching offer-order details' delivered quantity. Registering a receipt marks
 * its offer order as assigned to a truck and its driver, and passes that status on to a linked
 * sales request. Entity changes go through the shared unit of work and are saved once at the end
 * of each operation. A status change publishes a notification after the save.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Core.Common;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Application.Mediator.Commands;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using MediatR;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Reflection;

namespace Cyvato.Soldaro.Application.Business.Sales;
/// <summary>
/// Builds on the generic entity business base, which receives the receipt master repository as
/// _repo, so _repo and _commonUOW.SalesOrderReceivedMasterRepo are the same repository here.
/// </summary>
public class OrderReceivedBL : EntitiesBusinessCommon<SalesOrderReceivedMaster, GetSalesOrderReceivedMasterDto, EditSalesOrderReceivedMasterDto, OrderReceivedMasterParam>, IOrderReceivedBL
{
    /// <summary>
    /// Unit of work that reaches the offer-order, truck, sales-request and receipt repositories, so
    /// related rows can be changed together and saved with one call.
    /// </summary>
    private readonly ICommonUOW _commonUOW;
    /// <summary>
    /// Used to check whether the caller holds permission keys that narrow which rows they can see.
    /// </summary>
    private readonly IRolePermission _iRolePermission;
    private readonly ICurrentUser _currentUser;
    /// <summary>
    /// Gives the web root folder, where report definitions are read from.
    /// </summary>
    private readonly IWebHostEnvironment _iWebHostEnvironment;
    /// <summary>
    /// Publishes the status-changed notification after a truck status is saved.
    /// </summary>
    private readonly IMediator _mediator;

    public OrderReceivedBL(ICommonUOW commonUOW,
        IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, IRolePermission IRolePermission, ICurrentUser currentUser, IWebHostEnvironment iWebHostEnvironment, IMediator mediator) : base(commonUOW.SalesOrderReceivedMasterRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
    {
        // The current-user parameter stored here is separate from the accessor passed to the base
        // class; both are injected as ICurrentUser.
        _commonUOW = commonUOW;
        _iRolePermission = IRolePermission;
        _currentUser = currentUser;
        _iWebHostEnvironment = iWebHostEnvironment;
        _mediator = mediator;
    }

    #region Registration Methods
    /// <summary>
    /// Returns one page of receipts that are not deleted, with their details, offer order and sales
    /// person loaded, after filtering and sorting by the paging parameters.
    /// </summary>
    public override async Task<GeneralResponsePagination> Get(OrderReceivedMasterParam paginationParam)
    {
        var entities = _repo.GetAll(a => !a.IsDeleted,
            t => t.Details,
            s => s.OfferOrderMaster,
            d => d.OfferOrderMaster.SalsePerson);

        // Filter runs before Sort, and Sort runs before paging, so each page is cut from the
        // filtered and ordered sequence.
        Filter(ref entities, paginationParam);
        Sort(ref entities, paginationParam);

        // ProjectTo turns the query into a DTO projection, so paging and counting happen in the
        // database query.
        var pagedOrders = await PagedList<GetSalesOrderReceivedMasterDto>.CreateAsync(_mapper.ProjectTo<GetSalesOrderReceivedMasterDto>(entities),
                        paginationParam.PageNumber,
                        paginationParam.PageSize);

        return _iGeneralResponseMessageService.SuccessMessagePagination(pagedOrders, pagedOrders.TotalItems, "DataFound");
    }
    public override void Filter(ref IQueryable<SalesOrderReceivedMaster> entities, OrderReceivedMasterParam paginationParam)
    {
        // The predicate starts as true, so with no criteria every row passes, and each criterion
        // below is ANDed in to narrow the result.
        ExpressionStarter<SalesOrderReceivedMaster> options = PredicateBuilder.New<SalesOrderReceivedMaster>(true);

        if (paginationParam.Id.HasValue)
        {
            options = options.And(offerOrder => offerOrder.Id == paginationParam.Id.Value);
        }
        if (paginationParam.CreationTimeFrom.HasValue)
        {
            options = options.And(offerOrder => offerOrder.CreationTime >= paginationParam.CreationTimeFrom.Value);
        }
        if (paginationParam.CreationTimeTo.HasValue)
        {
            options = options.And(offerOrder => offerOrder.CreationTime <= paginationParam.CreationTimeTo.Value);
        }
        if (paginationParam.SalesPersonId.HasValue)
        {
            options = options.And(offerOrder => offerOrder.OfferOrderMaster.SalsePersonId == paginationParam.SalesPersonId.Value);
        }
        if (!string.IsNullOrWhiteSpace(paginationParam.ClientName))
        {
            // Partial match: any client whose agent name contains the text is kept.
            // FilterSalesOrders matches the same name exactly.
            options = options.And(offerOrder => offerOrder.OfferOrderMaster.Client.AgentName.Contains(paginationParam.ClientName));
        }
        if (paginationParam.Status.HasValue)
        {
            options = options.And(offerOrder => offerOrder.OfferOrderMaster.OfferOrderStatus == paginationParam.Status.Value);
        }
        if (paginationParam.VisitDateFrom.HasValue)
        {
            options = options.And(offerOrder => offerOrder.OfferOrderMaster.AcutalVisitDate >= paginationParam.VisitDateFrom.Value);
        }
        if (paginationParam.VisitDateTo.HasValue)
        {
            options = options.And(offerOrder => offerOrder.OfferOrderMaster.AcutalVisitDate <= paginationParam.VisitDateTo.Value);
        }
        if (_iRolePermission.CheckRoleFound("salesOrder.viewByCreate"))
        {
            options.And(o => o.CreatorId == _currentUser.Id);
        }
        if (_iRolePermission.CheckRoleFound("salesOrder.viewByAssign"))
        {
            options.And(o => o.TruckDriverId == _currentUser.EmployeeId);
        }
        entities = entities.Where(options);
    }
    public override void Sort(ref IQueryable<SalesOrderReceivedMaster> entities, OrderReceivedMasterParam paginationParam)
    {
        if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
        {
            // Builds the key selector x => x.<FilterType> at runtime. A FilterType that is not a
            // property or field of the entity makes Expression.PropertyOrField throw
            // ArgumentException.
            ParameterExpression param = Expression.Parameter(typeof(SalesOrderReceivedMaster), "x");
            MemberExpression property = Expression.PropertyOrField(param, paginationParam.FilterType);
            LambdaExpression sortExpression = Expression.Lambda(property, param);

            // Only the exact text "asc" sorts ascending; any other non-empty SortType sorts
            // descending.
            string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";

            // Queryable.OrderBy and OrderByDescending each have a two-parameter overload (source,
            // key selector) and a three-parameter overload that adds a comparer; Single keeps the
            // first, which is then closed over the entity type and the property's type.
            var genericMethod = typeof(Queryable).GetMethods().Where(m => m.Name == methodOrder).
                    Single(m => m.GetParameters().Length == 2).
                    MakeGenericMethod(new Type[] { typeof(SalesOrderReceivedMaster), property.Type });

            var ret = genericMethod.Invoke(null, new object[] { entities, sortExpression });

            entities = (IQueryable<SalesOrderReceivedMaster>)ret;

            return;
        }
        // With no sort field or direction given, the newest receipts come first.
        entities = entities.OrderByDescending(a => a.CreationTime);
    }
    /// <summary>
    /// Creates a receipt and updates the related records in one save: the offer order gets status
    /// Assign, the chosen truck and that truck's driver, and a linked sales request gets the same
    /// status.
    /// </summary>
    public override GeneralResponse RegisterNoAsync(EditSalesOrderReceivedMasterDto orderN)
    {
        var orderR = _mapper.Map<SalesOrderReceivedMaster>(orderN);
        LogRowRegister(ref orderR);
        // Totals are computed from the mapped details before the row is added, so the stored
        // header always matches its lines.
        CalcTotal(orderR);
        // Adds each live line's quantity to the delivered quantity of the matching offer-order
        // detail.
        UpdateQuantity(orderR);
        _commonUOW.SalesOrderReceivedMasterRepo.Add(orderR);

        var orderMaster = _commonUOW.OfferOrderMasterRepo.GetById(a => a.Id == orderN.OfferOrderMasterId);
        // Reads only the driver id of the chosen truck. If no truck has that id, FirstOrDefault
        // gives the default value, which is then stored as the driver.
        var employeId = _commonUOW.ShippingTruckRepo.GetAll(a => a.Id == orderN.ShippingTruckId).Select(a => a.TruckDriverId).FirstOrDefault();
        orderMaster.OfferOrderStatus = OfferOrderStatus.Assign;
        orderMaster.ShippingTruckId = orderN.ShippingTruckId;
        orderMaster.OfferOrderStatus = OfferOrderStatus.Assign;
        orderMaster.TruckDriverId = employeId;

        // The receipt keeps the same driver as the offer order.
        orderR.TruckDriverId = employeId;

        _commonUOW.OfferOrderMasterRepo.Update(orderMaster);

        if (orderMaster.SalesRequestMasterId != null)
        {
            SalesRequestMaster sales = _commonUOW.SalesRequestMasterRepo.GetAll(a => a.Id == orderMaster.SalesRequestMasterId).FirstOrDefault();
            // Casts the offer-order status to the sales-request status enum by its numeric value,
            // so the two enums must share the value used for Assign.
            sales.SalesRequestStatus = (SalesRequestStatus)orderMaster.OfferOrderStatus;
            _commonUOW.SalesRequestMasterRepo.Update(sales);
        }

        // A single SaveAll writes the new receipt, the detail quantity changes, the offer order
        // and the sales request together.
        _commonUOW.SaveAll();

        return _iGeneralResponseMessageService.SuccessMessage();
    }

    /// <summary>
    /// Works out the header totals from the lines. Each line's gross is quantity times price, less
    /// whatever GetDiscountValue returns for its discount type and amount. The header discount is
    /// then taken off the sum, and VAT is 15% of what remains. Example: lines totalling 200 after
    /// line discounts, with a header discount worth 20, give VAT (200 − 20) × 0.15 = 27 and a net
    /// price of 200 − 20 + 27 = 207.
    /// </summary>
    private void CalcTotal(SalesOrderReceivedMaster entity)
    {
        entity.TotalQuantity = entity.Details.Sum(x => x.Quantity);
        entity.TotalPriceBeforVAT = entity.Details.Sum(x => (x.Quantity * x.Price) - (x.Quantity * x.Price).GetDiscountValue(x.DiscountType, x.Discount));
        var totalAddDiscount = entity.TotalPriceBeforVAT.GetDiscountValue(entity.TotalAddDiscountType, entity.TotalAddDiscount);
        // TotalDiscount adds the header discount to the sum of every line discount, so it covers
        // both levels.
        entity.TotalDiscount = totalAddDiscount + entity.Details.Sum(x => (x.Quantity * x.Price).GetDiscountValue(x.DiscountType, x.Discount));
        entity.VAT = (entity.TotalPriceBeforVAT - totalAddDiscount) * 0.15M;
        entity.NetPrice = entity.TotalPriceBeforVAT - totalAddDiscount + entity.VAT;
    }
    // A direction of -1 takes the receipt's live lines back out of the delivered quantities.
    void UpdateQuantity(SalesOrderReceivedMaster order, int direction = 1)
    {
        // Lines already marked deleted are skipped, so reversing a receipt whose lines were all
        // deleted changes nothing.
        foreach (var item in order.Details.Where(d => !d.IsDeleted))
        {
            // Matches on the offer order and item, and takes the first live detail found. Two
            // receipt lines with the same item both change that one detail, and a line with no
            // matching detail is ignored.
            var orderDetail = _commonUOW.OfferOrderDetailRepo.GetAll(x => !x.IsDeleted && x.OfferOrderMasterId == order.OfferOrderMasterId && x.ItemId == item.ItemId).FirstOrDefault() ?? null;
            if (orderDetail is not null)
            {
                // Example: a line of 5 adds 5 when applied with direction 1 and subtracts 5 when
                // reversed with direction −1.
                orderDetail.DeliveryQuantity += direction * item.Quantity;
                LogRowEdit(orderDetail);
                _commonUOW.OfferOrderDetailRepo.Update(orderDetail);
            }
        }
    }
    /// <summary>
    /// Edits a receipt by reversing its old quantities, mapping the new values onto the loaded
    /// entity, recomputing totals and applying the new quantities.
    /// </summary>
    public override async Task<GeneralResponse> Edit(int id, EditSalesOrderReceivedMasterDto entityEdit)
    {
        var element = await _repo.SingleOrDefaultAsync(a => a.Id == id, s => s.Details);

        if (element == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
        }

        // The old lines must be reversed before mapping, because the mapping overwrites Details.
        // Reversing afterwards would subtract the new quantities instead of the old ones.
        UpdateQuantity(element, -1);
        var entity = _mapper.Map(entityEdit, element);
        LogRowEdit(ref entity);
        CalcTotal(entity);
        UpdateQuantity(entity);
        _repo.Update(entity);

        await _repo.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage();
    }
    /// <summary>
    /// Loads one receipt that is not deleted, for reading only. It is first shaped into an entity
    /// that carries only its non-deleted details, then projected to the DTO, and an error is
    /// returned when nothing matches.
    /// </summary>
    public async override Task<GeneralResponse> GetByIdAsync(int id)
    {
        var data = await _mapper.ProjectTo<GetSalesOrderReceivedMasterDto>(_repo.GetAll(a => a.Id == id && !a.IsDeleted)
            .Include(d => d.Details)
            .AsNoTracking()
            .Select(a => new SalesOrderReceivedMaster
            {
                Id = a.Id,
                OfferOrderMasterId = a.OfferOrderMasterId,
                OfferOrderMaster = a.OfferOrderMaster,
                TotalQuantity = a.TotalQuantity,
                TotalDiscount = a.TotalDiscount,
                TotalAddDiscount = a.TotalAddDiscount,
                TotalAddDiscountType = a.TotalAddDiscountType,
                TotalPriceBeforVAT = a.TotalPriceBeforVAT,
                VAT = a.VAT,
                NetPrice = a.NetPrice,
                Notes = a.Notes,
                Terms = a.Terms,
                ShippingTruckId = a.ShippingTruckId,
                TrunckStatus = a.TrunckStatus,
                Details = a.Details.Where(i => !i.IsDeleted).ToList()
            })).FirstOrDefaultAsync();

        if (data is null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
        }

        return _iGeneralResponseMessageService.SuccessMessage(data);
    }

    /// <summary>
    /// Soft-deletes a receipt. Its live quantities are first taken back out of the offer-order
    /// details, then the master and every line are marked deleted and saved together.
    /// </summary>
    public async override Task<GeneralResponse> DeleteById(int id)
    {
        // No IsDeleted filter is applied here. Deleting an already deleted receipt subtracts
        // nothing again, because all its lines are already marked deleted and UpdateQuantity skips
        // them.
        var master = await _commonUOW.SalesOrderReceivedMasterRepo.GetAll(x => x.Id == id, d => d.Details).FirstOrDefaultAsync();

        if (master is null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
        }

        UpdateQuantity(master, -1);
        master.IsDeleted = true;
        LogRowEdit(ref master);
        foreach (var item in master.Details)
        {
            item.IsDeleted = true;
            _commonUOW.SalesOrderReceivedDetailRepo.Update(item);
            LogRowEdit(item);
        }
        _commonUOW.SalesOrderReceivedMasterRepo.Update(master);
        await _commonUOW.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage();
    }
    /// <summary>
    /// Soft delete and delete share the same path.
    /// </summary>
    public override Task<GeneralResponse> DeleteSoftById(int id) => DeleteById(id);

    /// <summary>
    /// Narrows the truck-assignment query. Each filter that is set adds a Where clause, and a
    /// caller holding "assignTruckOrder.viewByAssign" only sees orders whose truck is driven by the
    /// current employee.
    /// </summary>
    public IQueryable<SalesOrderReceivedMaster> FilterSalesOrders(IQueryable<SalesOrderReceivedMaster> query, OrderReceivedMasterParam filter)
    {
        if (filter.ClientName != null)
        {
            query = query.Where(x => x.OfferOrderMaster.Client.AgentName == filter.ClientName);
        }
        if (filter.CityId != null)
        {
            // CityId is compared with the client's CityCode.
            query = query.Where(offerOrder => offerOrder.OfferOrderMaster.Client.CityCode == filter.CityId.Value);
        }
        if (filter.RegionId.HasValue)
        {
            query = query.Where(offerOrder => offerOrder.OfferOrderMaster.Client.CityCodeNavigation.RegionId == filter.RegionId.Value);
        }
        if (filter.TrunckStatus.HasValue)
        {
            query = query.Where(x => x.TrunckStatus == filter.TrunckStatus.Value);
        }
        if (filter.CreationTimeFrom.HasValue)
        {
            query = query.Where(x => x.CreationTime >= filter.CreationTimeFrom.Value);
        }
        if (filter.CreationTimeTo.HasValue)
        {
            query = query.Where(x => x.CreationTime <= filter.CreationTimeTo.Value);
        }
        if (filter.CreationTime.HasValue)
        {
            query = query.Where(x => x.CreationTime == filter.CreationTime.Value);
        }
        if (_iRolePermission.CheckRoleFound("assignTruckOrder.viewByAssign"))
        {
            query = query.Where(x => x.ShippingTruck.TruckDriverId == _currentUser.EmployeeId);
        }
        return query;
    }

    /// <summary>
    /// Sets the truck status on the receipt and on its offer order, stamps and saves them, and then
    /// publishes a StatusChangedNotification.
    /// </summary>
    public async Task<GeneralResponse> ChangeStatus(ChangeTrunckStatusDto dto)
    {
        var order = await _commonUOW.SalesOrderReceivedMasterRepo.GetAll(x => x.Id == dto.Id && !x.IsDeleted, d => d.OfferOrderMaster).FirstOrDefaultAsync();

        if (order is null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
        }
        order.TrunckStatus = dto.TrunckStatus;
        (await _commonUOW.OfferOrderMasterRepo.GetAll(x => x.Id == order.OfferOrderMasterId && !x.IsDeleted).FirstOrDefaultAsync()).TrunckStatus = dto.TrunckStatus;
        LogRowEdit(ref order);
        _commonUOW.SalesOrderReceivedMasterRepo.Update(order);
        await _commonUOW.SaveAllAsync();
        // Expects an authenticated user with an Id; calling .Value on an empty nullable throws
        // InvalidOperationException.
        var userId = _currentUser.Id!.Value;
        try
        {
            // Publishing happens after the save. Any exception from the handlers is caught and
            // dropped, so the caller still gets success once the status is stored.
            await _mediator.Publish(new StatusChangedNotification(order, dto.TrunckStatus, userId));
        }
        catch (Exception)
        {
        }

        return _iGeneralResponseMessageService.SuccessMessage();
    }

    /// <summary>
    /// Returns a page of receipts that are still on the road, meaning not deleted and not in status
    /// DeliveryClient or FinishedOrder. Each row is projected with client, location coordinates,
    /// truck, driver and line items.
    /// </summary>
    public async Task<GeneralResponsePagination> OrderAssignTrunk(OrderReceivedMasterParam dto)
    {
        IQueryable<SalesOrderReceivedMaster> entities = _commonUOW.SalesOrderReceivedMasterRepo.GetAll(x => !x.IsDeleted && x.TrunckStatus != TrunckStatus.DeliveryClient && x.TrunckStatus != TrunckStatus.FinishedOrder)
            .Include(a => a.OfferOrderMaster.Client)
            .Include(a => a.ClientLocation)
            .Include(a => a.ShippingTruck)
            .Include(a => a.ShippingTruck.TruckDriver)
            .Include(a => a.Details)
            .ThenInclude(d => d.Item)
            .Include(a => a.Details)
            .ThenInclude(d => d.Unit);

        // The status and visibility filters are applied before projecting and paging.
        entities = FilterSalesOrders(entities, dto);

        var pagedOrders = await PagedList<OrderAssignTrunkGetDto>.CreateAsync(entities.Select(a => new OrderAssignTrunkGetDto
        {
            ClientName = a.OfferOrderMaster.Client.AgentName,
            Mobile = a.OfferOrderMaster.Client.Mobile!,
            ClientLocationName = a.ClientLocation.Name,
            ClientLocationId = a.ClientLocationId,
            DeliveryDate = a.DeliveryDate,
            Id = a.Id,
            OfferOrderMasterId = a.OfferOrderMasterId,
            TotalQuantity = a.TotalQuantity,
            Lng = a.ClientLocation!.Lng,
            Lat = a.ClientLocation!.Lat,
            Notes = a.Notes,
            ShippingTruckName = a.ShippingTruck.Name,
            ShippingTruckNumber = a.ShippingTruck.TruckNumber!,
            DriverName = a.ShippingTruck.TruckDriver.EmployeeName,
            ShippingTruckId = a.ShippingTruckId,
            TrunckStatus = a.TrunckStatus,
            TrunckStatusName = a.TrunckStatus.ToString(),
            Details = a.Details.Select(d => new OrderAssignTrunkDetailDto
            {
                ItemName = d.Item.ServiceName,
                Quantity = d.Quantity,
                UnitName = d.Unit.NameAr,
                Id = d.Id
            }).ToList(),
        }),
                        dto.PageNumber,
                        dto.PageSize);

        return _iGeneralResponseMessageService.SuccessMessagePagination(pagedOrders, pagedOrders.TotalItems, "DataFound");
    }

    /// <summary>
    /// The id is an offer-order id, not a receipt id. Every live line of every live receipt for
    /// that offer order becomes one flat row, with its header fields repeated on each row, and the
    /// rows are rendered through GoodsReceipt.rdl as a PDF.
    /// </summary>
    public async Task<byte[]> PrintOrderReceived(int id)
    {
        var dataDtails = await _commonUOW.SalesOrderReceivedDetailRepo.GetAll(a => a.SalesOrderReceivedMaster.OfferOrderMaster.Id == id && !a.IsDeleted && !a.SalesOrderReceivedMaster.IsDeleted, a => a.SalesOrderReceivedMaster, d => d.SalesOrderReceivedMaster.ClientLocation, d => d.SalesOrderReceivedMaster.OfferOrderMaster.Client)
                   .Select(a => new
                   {
                       DeliveryDate = a.SalesOrderReceivedMaster.DeliveryDate,
                       ClientName = a.SalesOrderReceivedMaster.OfferOrderMaster.Client.AgentName,
                       ClientLocation = a.SalesOrderReceivedMaster.ClientLocation.Name,
                       OfferOrderMasterId = a.SalesOrderReceivedMaster.OfferOrderMasterId,
                       SalesOrderReceivedMasterId = a.SalesOrderReceivedMasterId,
                       TotalQuantity = a.SalesOrderReceivedMaster.TotalQuantity,
                       ShippingTruckName = a.SalesOrderReceivedMaster.ShippingTruck.Name,
                       TruckNumber = a.SalesOrderReceivedMaster.ShippingTruck.TruckNumber,
                       ItemName = a.Item.ServiceName,
                       UnitName = a.Unit.NameAr,
                       Quantity = a.Quantity
                   }).ToListAsync();

        var report = "GoodsReceipt.rdl";

        // The report is rendered with an empty parameter list.
        var param = new List<Microsoft.Reporting.NETCore.ReportParameter>();

        var file = Report(report, dataDtails, param, "PDF");

        return file;
    }

    /// <summary>
    /// Renders an RDLC/RDL definition from the web root's "reports" folder with the given rows,
    /// optional parameters and output format, and returns the rendered bytes.
    /// </summary>
    private byte[] Report(string reportName, object dataset, List<Microsoft.Reporting.NETCore.ReportParameter>? reportParams = null, string type = "PDF")
    {
        Microsoft.Reporting.NETCore.LocalReport localReport = new();

        // A missing report file throws FileNotFoundException. The stream is closed when the using
        // block ends, after rendering.
        using (FileStream fs = new FileStream(Path.Combine(_iWebHostEnvironment.WebRootPath, "reports", reportName), FileMode.Open))
        {
            localReport.LoadReportDefinition(fs);

            // "DsReport" must match the dataset name inside the report definition, or the report
            // gets no data.
            localReport.DataSources.Add(new Microsoft.Reporting.NETCore.ReportDataSource("DsReport", dataset));
            if (reportParams != null)
            {
                localReport.SetParameters(reportParams);
            }

            return localReport.Render(type);
        }
    }
    /// <summary>
    /// Stamps a receipt line with the caller's IP address, the current clock time and the caller's
    /// id as the last edit.
    /// </summary>
    private void LogRowEdit(SalesOrderReceivedDetail entity)
    {
        entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = _iClockService.Now;
        entity.LastModifierId = _iCurrentUser.Id;
    }
    /// <summary>
    /// Gives offer-order details the same last-edit stamp when their delivered quantity changes.
    /// </summary>
    private void LogRowEdit(OfferOrderDetail entity)
    {
        entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = _iClockService.Now;
        entity.LastModifierId = _iCurrentUser.Id;
    }
    #endregion
}
