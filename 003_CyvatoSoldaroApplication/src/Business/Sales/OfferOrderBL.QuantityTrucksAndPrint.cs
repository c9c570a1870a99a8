/*
 * Handles offer-order totals, list filtering and sorting, per-line quantity and truck updates,
 * sales-person assignments and the printable sales-order report. The private total helpers work on
 * one mapped OfferOrderMaster: InitializeOfferOrder zeroes the totals,
 * SetOfferOrderDetailsAndTotals accumulates the lines, ApplyAdditionalDiscount takes the
 * order-level discount off, and CalculateNetPrice derives tax and net from the result, so they
 * depend on being run in that order. Filter and Sort override the base class hooks that shape the
 * paged query, and GetTrucks reuses them through the inherited Get. Printing loads report rows,
 * fills in price-list prices, then renders an RDLC file from the web root.
 */
using Application.Common.Pagination;
using AutoMapper;
using Core.Common.Extensions;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using System;
using Microsoft.Reporting.NETCore;
using static System.Net.Mime.MediaTypeNames;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.Extensions.Localization;
using Cyvato.Soldaro.Core.Enums;
using Core;
using System.Linq.Expressions;
namespace Cyvato.Soldaro.Application.Business.Sales;

public partial class OfferOrderBL : EntitiesBusinessCommon<OfferOrderMaster, OfferOrderDto,
    EditOfferOrderDto, OfferOrderParam>, IOfferOrderBL
{
    #region update qunatitly
    
    /// <summary>
    /// Builds a new order from the edit DTO with the visit date copied as the actual date, VAT set
    /// to 15, and every running total at zero, because the line pass only adds to those totals.
    /// </summary>
    private OfferOrderMaster InitializeOfferOrder(EditOfferOrderDto input)
    {
        var offerOrder = _mapper.Map<OfferOrderMaster>(input);
        offerOrder.AcutalVisitDate = offerOrder.ClientVisitDate;
        offerOrder.VAT = 15;
        offerOrder.OfferOrderStatus = input.OfferOrderStatus;
        offerOrder.TotalQuantity = 0;
        offerOrder.TotalDiscount = 0.0m;
        offerOrder.TotalPriceBeforVAT = 0.0m;
        return offerOrder;
    }
    /// <summary>
    /// With isRegister true the approved quantity is reset to what the client asked for; with false
    /// the already approved quantity is kept. A Cost discount is a flat amount for the whole line,
    /// and any other type is a percentage of price times quantity. For example, price 10, quantity
    /// 5 and 10 percent gives a discount of 5 and a line total of 45, while a Cost discount of 10
    /// gives 40.
    /// </summary>
    private void SetOfferOrderDetailsAndTotals(OfferOrderMaster offerOrder, bool isRegister = true)
    {
        foreach (var item in offerOrder.OfferOrderDetails)
        {
            item.ApprovedQuantity = isRegister ? item.ClientQuantity : item.ApprovedQuantity;
            var discount = item.DiscountType == DiscountType.Cost ? item.Discount : item.Price * item.ApprovedQuantity * item.Discount / 100;
            var total = item.Price * item.ApprovedQuantity - discount;
            offerOrder.TotalQuantity += item.ApprovedQuantity;
            offerOrder.TotalDiscount += discount;
            offerOrder.TotalPriceBeforVAT += total;
            // Each line is stamped as newly created by the current user, even when the totals are
            // being recomputed for an edit.
            LogRowRegister(item);
        }
    }
    /// <summary>
    /// Must run after the line totals exist, since a percentage is taken from the accumulated
    /// TotalPriceBeforVAT. A discount type that is neither Cost nor Precentage adds nothing.
    /// </summary>
    private void ApplyAdditionalDiscount(OfferOrderMaster offerOrder)
    {
        decimal totalAddDiscountValue = offerOrder.TotalAddDiscountType == DiscountType.Cost
            ? offerOrder.TotalAddDiscount
            : offerOrder.TotalAddDiscountType == DiscountType.Precentage
                ? offerOrder.TotalPriceBeforVAT * offerOrder.TotalAddDiscount / 100
                : 0m;
        offerOrder.TotalDiscount += totalAddDiscountValue;
        // Only the price is floored at zero: a Cost discount of 250 on 200 leaves the price at 0
        // but still adds the full 250 to TotalDiscount.
        offerOrder.TotalPriceBeforVAT = Math.Max(offerOrder.TotalPriceBeforVAT - totalAddDiscountValue, 0.0m);
    }

    /// <summary>
    /// Reads the post-discount TotalPriceBeforVAT, so tax and net reflect both line and order-level
    /// discounts.
    /// </summary>
    private void CalculateNetPrice(ref OfferOrderMaster offerOrder)
    {
        offerOrder.TotalTax = (offerOrder.TotalPriceBeforVAT * (offerOrder.VAT / 100));
        offerOrder.NetPrice = (offerOrder.TotalPriceBeforVAT * (1 + (offerOrder.VAT / 100)));
    }
    #endregion
    /// <summary>
    /// Every parameter that is set adds one AND condition, so unset fields do not narrow the
    /// result; the final predicate is applied once to the query.
    /// </summary>
    public override void Filter(ref IQueryable<OfferOrderMaster> entities, OfferOrderParam paginationParam)
    {
        // Initialize the predicate with true to handle dynamic AND conditions
        var predicate = PredicateBuilder.New<OfferOrderMaster>(true);

        // Apply filters based on paginationParam fields
        if (paginationParam.Id != null)
            predicate = predicate.And(offerOrder => offerOrder.Id == paginationParam.Id.Value);

        // The creation-time bounds are inclusive at both ends.
        if (paginationParam.CreationTimeFrom != null)
            predicate = predicate.And(offerOrder => offerOrder.CreationTime >= paginationParam.CreationTimeFrom.Value);

        if (paginationParam.CreationTimeTo != null)
            predicate = predicate.And(offerOrder => offerOrder.CreationTime <= paginationParam.CreationTimeTo.Value);

        if (paginationParam.ClientId != null)
            predicate = predicate.And(offerOrder => offerOrder.ClientId == paginationParam.ClientId.Value);

        // City and region are matched through the order's client, not through the delivery
        // location.
        if (paginationParam.CityId != null)
            predicate = predicate.And(offerOrder => offerOrder.Client.CityCode == paginationParam.CityId.Value);

        if (paginationParam.RegionId != null)
            predicate = predicate.And(offerOrder => offerOrder.Client.CityCodeNavigation.RegionId == paginationParam.RegionId.Value);

        if (paginationParam.SalesPersonId != null)
            predicate = predicate.And(offerOrder => offerOrder.SalsePersonId == paginationParam.SalesPersonId.Value);

        if (paginationParam.StoreId != null)
            predicate = predicate.And(offerOrder => offerOrder.StoreId == paginationParam.StoreId.Value);

        // Client name matches as a substring of the agent name.
        if (!string.IsNullOrWhiteSpace(paginationParam.ClientName))
            predicate = predicate.And(offerOrder => offerOrder.Client.AgentName.Contains(paginationParam.ClientName));

        if (paginationParam.Status != null)
            predicate = predicate.And(offerOrder => (int)offerOrder.OfferOrderStatus == (int)paginationParam.Status.Value);

        if (paginationParam.TrunckStatus != null)
            predicate = predicate.And(offerOrder => (int)offerOrder.TrunckStatus == (int)paginationParam.TrunckStatus.Value);

        // StatusList has to be non-null here, because Any is called on it directly.
        if (paginationParam.StatusList.Any())
            predicate = predicate.And(offerOrder => paginationParam.StatusList.Contains(offerOrder.OfferOrderStatus));

        // Visit-date bounds test the actual visit date, which is the field GetTrucks filters on.
        if (paginationParam.VisitDateFrom != null)
            predicate = predicate.And(offerOrder => offerOrder.AcutalVisitDate >= paginationParam.VisitDateFrom.Value);

        if (paginationParam.VisitDateTo != null)
            predicate = predicate.And(offerOrder => offerOrder.AcutalVisitDate <= paginationParam.VisitDateTo.Value);

        if (_iRolePermission.CheckRoleFound("salesOrder.viewByCreate"))
        {
            predicate.And(o => o.CreatorId == _currentUser.Id);
        }
        if (_iRolePermission.CheckRoleFound("salesOrder.viewBySalesManager"))
        {
            predicate.And(o => o.OfferOrderStatus == OfferOrderStatus.UnderReview);
        }
        if (_iCurrentUser.UserType == UserType.SalesPerson && _iRolePermission.CheckRoleFound("salesOrder.viewByAssign"))
        {
            predicate.And(o => o.SalsePersonId == _currentUser.EmployeeId);
        }
        if (_iCurrentUser.UserType == UserType.StoreKepper && _iRolePermission.CheckRoleFound("salesOrderStore.viewByAssign"))
        {
            predicate.And(o => o.StoreId == _currentUser.StoreId);
        }


        // Apply the predicate to the entities query
        entities = entities.Where(predicate);
    }

    /// <summary>
    /// Sets creator and last modifier, creation and modification time, and both IP fields to the
    /// same current values, so a new row looks as if it was never edited.
    /// </summary>
    private void LogRowRegister(OfferOrderDetail entity)
    {
        entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = entity.CreationTime = _iClockService.Now;
        entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
    }

    private void LogRowRegister(OfferOrderHistory entity)
    {
        entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = entity.CreationTime = _iClockService.Now;
        entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
    }

    /// <summary>
    /// Unlike LogRowRegister, this touches only the last-edit fields and leaves the creation stamp
    /// unchanged.
    /// </summary>
    private void LogRowEdit(OfferOrderDetail entity)
    {
        entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = _iClockService.Now;
        entity.LastModifierId = _iCurrentUser.Id;
    }

    /// <summary>
    /// Changes one line's approved quantity and then recomputes the whole order through SaveEdit.
    /// </summary>
    public async Task<GeneralResponse> SaveQuantity(UpdateQuantityDto dto)
    {
        try
        {
            var detail = await _commonUOW.OfferOrderDetailRepo.GetByIdAsync(dto.Id);
            if (detail == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"],400);
            }
            // The tracked detail is updated, and the DTO list below also substitutes the new
            // quantity for the matching id, so the rebuilt line carries it either way.
            detail.ApprovedQuantity = dto.Quantity;
            var offerOrder = await _commonUOW.OfferOrderMasterRepo.GetAll(a => a.Id == detail.OfferOrderMasterId, a => a.OfferOrderDetails).FirstOrDefaultAsync();
            var listDto = offerOrder.OfferOrderDetails.Select(a => new EditOfferOrderDetailDto()
            {
                Id = a.Id,
                ItemId = a.ItemId,
                ClientQuantity = a.ClientQuantity,
                ApprovedQuantity = a.Id == dto.Id ? dto.Quantity : a.ApprovedQuantity,
                Price = a.Price,
                Discount = a.Discount,
                DiscountType = a.DiscountType,
                UnitId = a.UnitId,
            }).ToList();
            return await SaveEdit(offerOrder, listDto,false);
        }
        catch (Exception ex)
        {
            // Any exception, including one raised inside SaveEdit, becomes a 400 response carrying
            // the exception message.
            return _iGeneralResponseMessageService.ErrorMessage(ex.Message,400);
        }
    }

    /// <summary>
    /// Only the actual visit date is changed; the order's lines are loaded with it but not
    /// modified.
    /// </summary>
    public async Task<GeneralResponse> UpdateTruck(UpdateTruckDto dto)
    {
        var item = await _commonUOW.OfferOrderMasterRepo.GetAll(x=>x.Id == dto.Id, d => d.OfferOrderDetails).FirstOrDefaultAsync();
        if (item == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }
        item.AcutalVisitDate = dto.acutalVisitDate;
        LogRowEdit(ref item);
        _commonUOW.OfferOrderMasterRepo.Update(item);
        await _commonUOW.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage(null);
    }
    /// <summary>
    /// Maps the truck query onto the order filter: FromDate and ToDate bound the actual visit date,
    /// and Status filters TrunckStatus rather than the order status.
    /// </summary>
    public async Task<GeneralResponse> GetTrucks(TruckGetParam param)
    {
        var result = await Get(new OfferOrderParam()
        {
            ClientName = param.ClientName,
            StoreId = param.StoreId,
            RegionId = param.RegionId,
            VisitDateFrom = param.FromDate,
            VisitDateTo = param.ToDate,
            TrunckStatus = param.Status,
        });
        if (result.Success)
        {
            // The cast assumes that a successful Get puts a PagedList of OfferOrderDto in Data.
            var data = (PagedList<OfferOrderDto>)result.Data;
            var items = data.ToList();

            // Statuses lists every TrunckStatus value with its numeric id and display title, so a
            // client can build its filter without a separate lookup.
            return _iGeneralResponseMessageService.SuccessMessage(new TrucksResponseDto()
            {
                PageCount = data.TotalPages,
                PageNumber = data.CurrentPage,
                PageSize = data.PageSize,
                Trucks = items,
                Statuses = Enum.GetValues(typeof(TrunckStatus)).Cast<TrunckStatus>()
                                                               .Select(a => new EnumDto()
                                                               {
                                                                   Id = (int)a,
                                                                   Name = a.GetEnumTitle()
                                                               })
                                                               .ToList()
          });
        }

        // A failed Get has its message and status code passed through unchanged.
        return _iGeneralResponseMessageService.ErrorMessage(result.Message, result.StatusCode);
    }

    #region sort
    /// <summary>
    /// FilterType names a property or field of OfferOrderMaster and is turned into the lambda x
    /// =&gt; x.FilterType at run time. Only the exact text "asc" sorts ascending; any other
    /// non-empty SortType sorts descending. For example, FilterType "NetPrice" with "asc" becomes
    /// OrderBy(x =&gt; x.NetPrice).
    /// </summary>
    public override void Sort(ref IQueryable<OfferOrderMaster> entities, OfferOrderParam paginationParam)
    {
        if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
        {
            var parameter = Expression.Parameter(typeof(OfferOrderMaster), "x");
            // A name that is not a member of OfferOrderMaster makes PropertyOrField throw an
            // ArgumentException.
            var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
            var lambdaExpression = Expression.Lambda(property, parameter);

            string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";

            // Selects the two-parameter overload, which has no comparer, and closes it over the
            // entity type and the chosen member's type.
            var method = typeof(Queryable).GetMethods()
             .Where(m => m.Name == methodOrder)
             .Single(m => m.GetParameters().Length == 2)
             .MakeGenericMethod(typeof(OfferOrderMaster), property.Type);

            entities = (IQueryable<OfferOrderMaster>)method.Invoke(null, new object[] { entities, lambdaExpression });
        }
        else
        {
            // When either sort field is missing, the newest orders come first.
            entities = entities.OrderByDescending(a => a.CreationTime);
        }
    }
    #endregion

    #region Assign 
    /// <summary>
    /// Lists orders whose client is assigned to the current employee, whichever sales person the
    /// order itself names.
    /// </summary>
    public async Task<GeneralResponse> GetAssignSalesOrder()
    {
        try
        {
            // Agent codes are compared with order ClientId, so AgentCode acts as the client key
            // here.
            var clientIds = (await _commonUOW.AgentRepo.GetAll(a => a.SalesPersonId == _iCurrentUser.EmployeeId).ToListAsync()).Select(r => r.AgentCode).ToList();
            // A fresh PaginationParam means only its default page number and size are ever used.
            var page = new PaginationParam();

            var orders = await _commonUOW.OfferOrderMasterRepo.GetAll(a => clientIds.Contains(a.ClientId)).OrderByDescending(a => a.CreationTime).
                Select(a => new
                {
                    Id = a.Id,
                    CreationTime = a.CreationTime,
                    ClientName = a.Client.AgentName,
                    SalesPersonName = a.SalsePerson.EmployeeName,
                    TotalQuantity = a.TotalQuantity,
                    NetPrice = a.NetPrice,
                    OfferOrderStatus = a.OfferOrderStatus
                }).ToPagedListAsync(page.PageNumber, page.PageSize);

            return _iGeneralResponseMessageService.SuccessMessage(new
            {
                PageCount = orders.TotalPages,
                PageNumber = orders.CurrentPage,
                statuses = Enum.GetValues(typeof(OfferOrderStatus)).Cast<OfferOrderStatus>()
                                                   .Select(x => new
                                                   {
                                                       Id = x.ToString(),
                                                       Name = x.GetEnumTitle()
                                                   })
                                                   .ToList(),
                Orders = orders
            });
        }
        catch (Exception ex)
        {
            return _iGeneralResponseMessageService.ErrorMessage(ex.Message,400);
        }
    }
    #endregion
    /// <summary>
    /// Moves the order to ChangeQuantity and stores the reason, without checking which status it
    /// was in before.
    /// </summary>
    public async Task<GeneralResponse> RequestChangeQuantity(RequestChangeQuantityDto dto)
    {
        var item = await _commonUOW.OfferOrderMasterRepo.GetAll(x => x.Id == dto.Id).FirstOrDefaultAsync();
        if (item == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }
        item.OfferOrderStatus = OfferOrderStatus.ChangeQuantity;
        item.ChangeQuantityMessage = dto.ChangeQuantityMessage;
        LogRowEdit(ref item);
        _commonUOW.OfferOrderMasterRepo.Update(item);
        await _commonUOW.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage(null);
    }

    #region print
    /// <summary>
    /// The rows are priced from the client's price list before rendering, and despite the method
    /// name the output format is Excel.
    /// </summary>
    public async Task<byte[]> PrintSalesOrder(int id)
    {
        var items = await GetMainPrice(await GetSaleReport(id));
        // The anonymous object with an Orders property is passed as the DsReport data source.
        return Report("SaleOrderForSalesManPrint.rdlc", new { Orders = items},null,"Excel");
    }
    /// <summary>
    /// One row per line of the order, carrying the order's header and totals.
    /// </summary>
    private async Task<List<SaleOrderReportDto>> GetSaleReport(int id)
    {
        // Header and total fields repeat on every detail row, so the report can show order data
        // beside each line.
        return await _commonUOW.OfferOrderDetailRepo.GetAll(a => a.OfferOrderMasterId == id && !a.IsDeleted)
            .Select(a => new SaleOrderReportDto
            {
                Id = a.OfferOrderMasterId,
                DeliveryDate = a.OfferOrderMaster.AcutalVisitDate,
                ClientName = a.OfferOrderMaster.Client.AgentName,
                PriceListId = a.OfferOrderMaster.Client.PriceListId,
                PriceListName = a.OfferOrderMaster.Client.PriceList.Name,
                ClientLocation = a.OfferOrderMaster.ClientLocation.Name,
                SalsePerson = a.OfferOrderMaster.SalsePerson.EmployeeName,
                Region = a.OfferOrderMaster.Client.CityCodeNavigation.Region.NameAr,
                OdooId = a.OfferOrderMaster.Client.OdooId,
                ClientGroup = a.OfferOrderMaster.Client.ClientGroup.NameAr,
                ShippingTruckName = a.OfferOrderMaster.ShippingTruck.Name,
                TotalQuantity = a.OfferOrderMaster.TotalQuantity,
                ItemId = a.ItemId,
                ItemName = a.Item.ServiceName,
                SKU = "VZ" + a.Item.SKU,
                UnitName = a.Unit.NameAr,
                Quantity = a.ApprovedQuantity,
                Price = a.Price,
                Discount = a.Discount,
                IsPrecentage = a.DiscountType == DiscountType.Precentage,
                IsFree = a.IsFree,
                Net = a.OfferOrderMaster.NetPrice,
                VAT = a.OfferOrderMaster.TotalTax,
                TotalDiscount = a.OfferOrderMaster.TotalDiscount,
                TotalPriceBeforVAT = a.OfferOrderMaster.TotalPriceBeforVAT,
                Total = a.OfferOrderMaster.TotalPriceBeforVAT + a.OfferOrderMaster.TotalDiscount,
                CreationDate = a.OfferOrderMaster.CreationTime,
                PrintDate = _iClockService.Now,
                PrintUser = _iCurrentUser.Id ?? 0
            }).ToListAsync();
    }
    /// <summary>
    /// Fills MainPrice for each row from the price list of the first row's client; all rows come
    /// from one order, so they share that client.
    /// </summary>
    private async Task<List<SaleOrderReportDto>> GetMainPrice(List<SaleOrderReportDto> items)
    {
        // Empty or null input, or a client without a price list, returns the rows with MainPrice
        // left unset.
        if (items == null || items.Count == 0)
            return items;
        var priceListId = items[0].PriceListId;
        if(priceListId == null)
            return items;
        var priceDetails = await _commonUOW.PriceListDetailRepo
            .GetAll(a => a.PriceListMasterId == priceListId).ToListAsync();
        // If a price list has several entries for one item, the first one loaded wins.
        var priceMap = priceDetails
            .GroupBy(p => p.ItemId)
            .ToDictionary(g => g.Key, g => g.First().ItemPrice);

        foreach (var item in items)
        {
            // Rows without an item id or without a price-list entry keep their MainPrice as it
            // was.
            if (item.ItemId.HasValue && priceMap.TryGetValue(item.ItemId.Value, out var price))
            {
                item.MainPrice = price;
            }
        }
        return items;
    }
    /// <summary>
    /// Loads the definition from the web root's reports folder; FileMode.Open throws if the file is
    /// not there.
    /// </summary>
    private byte[] Report(string reportName, object dataset, List<ReportParameter>? reportParams = null,string type ="PDF")
    {
        var report = new LocalReport();
        using (FileStream fs = new FileStream(Path.Combine(_iWebHostEnvironment.WebRootPath, "reports", reportName), FileMode.Open))
        {
            report.LoadReportDefinition(fs);
            report.DataSources.Add(new ReportDataSource("DsReport", dataset));
            if (reportParams != null)
                report.SetParameters(reportParams);
            // Rendering happens inside the using block, so the definition stream stays open until
            // the output bytes are produced.
            return report.Render(type);
        }
    }

    #endregion
}
