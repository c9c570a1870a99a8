/*
 * Computes sales-dashboard figures from invoices, offer orders, order lines, agents, employee
 * targets and client collections, all read through the shared unit of work, and wraps each result
 * or a 400 error in a GeneralResponse. Each method that takes a request first resolves a period: a
 * quarter plus year takes priority, otherwise both DateFrom and DateTo must be present, otherwise
 * it returns the DateRangeRequired error. Optional region and city values then narrow every query
 * to the client's city or that city's region. The two monthly methods take no request and always
 * cover the twelve months of the current local year.
 */
#pragma warning disable 1591
#nullable disable
using System.Linq.Expressions;
using Application.IBusiness.Common;
using Core.Common.Extensions;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Interfaces.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using ExpressionExtensions = Cyvato.Soldaro.Application.Business.Sales.ExpressionExtensions;
namespace Cyvato.Soldaro.Application.Business.Sales;

/// <summary>
/// Stateless apart from the injected services, so one instance can serve repeated calls; every
/// query runs on the database through repositories exposed by _commonUOW.
/// </summary>
public class SalesStatisticBL : ISalesStatisticBL
{
    private readonly ICommonUOW _commonUOW;
    private readonly IGeneralResponseMessageService _iGeneralResponseMessageService;
    private readonly IStringLocalizerCustom _localizer;
    /// <summary>
    /// The localizer defaults to null, yet every error path indexes _localizer, so error responses
    /// depend on a localizer being supplied.
    /// </summary>
    public SalesStatisticBL( ICommonUOW commonUOW, IGeneralResponseMessageService iGeneralResponseMessageService, IStringLocalizerCustom localizer = null)
    {
        _commonUOW = commonUOW;
        _iGeneralResponseMessageService = iGeneralResponseMessageService;
        _localizer=localizer;
    }


    /// <summary>
    /// Checks run in a fixed order: quarter combined with either date gives QuarterDateConflict, a
    /// quarter without a year gives QuarterYearRequired, and no usable period gives
    /// DateRangeRequired. The other request-based methods skip the first two checks and simply let
    /// the quarter win.
    /// </summary>
    public async Task<GeneralResponse> GetDashboardStats(DashboardStatsRequest request)
    {
        // Validate quarter vs date range conflict
        if (request.QuarterVal.HasValue)
        {
            if (request.DateFrom.HasValue || request.DateTo.HasValue)
            {
                return _iGeneralResponseMessageService.ErrorMessage(
                    _localizer["QuarterDateConflict"],
                    400
                );
            }
        }

        if (request.QuarterVal.HasValue)
        {
            if (!request.Year.HasValue)
            {
                return _iGeneralResponseMessageService.ErrorMessage(
                    _localizer["QuarterYearRequired"],
                    400
                );
            }
        }

        DateTime dateFrom;
        DateTime dateTo;

        
        // The dates are compared inclusively as given, so a DateTo of midnight on 31 March keeps
        // only records stamped exactly at that midnight on that day, not the rest of it.
        if (request.QuarterVal.HasValue)
        {
            var quarterDates = GetQuarterDates(request.QuarterVal.Value, request.Year!.Value);
            dateFrom = quarterDates.StartDate;
            dateTo = quarterDates.EndDate;
        }
        // Priority 2: Use date range
        else if (request.DateFrom.HasValue && request.DateTo.HasValue)
        {
            dateFrom = request.DateFrom.Value;
            dateTo = request.DateTo.Value;
        }
        else
        {
            return _iGeneralResponseMessageService.ErrorMessage(
                _localizer["DateRangeRequired"],
                400
            );
        }


       // Revenue, deal count and new-customer count come from three separate aggregate queries
       // sharing the same period and location filter.
       var  currentStats = await GetStatsForPeriod(dateFrom, dateTo, request.Region, request.City);
       var response = new DashboardStatsResponse
        {
            TotalRevenue = currentStats.TotalRevenue,
            TargetAchievement = 100.3m,
            TotalDeals = currentStats.TotalDeals,
            NewCustomers = currentStats.NewCustomers
        };
        return _iGeneralResponseMessageService.SuccessMessage(response);

        
    }

    // 3. Top Customers
    public async Task<GeneralResponse> GetTopCustomers(DashboardStatsRequest request)
    {
        DateTime dateFrom;
        DateTime dateTo;

        if (request.QuarterVal.HasValue)
        {
            // With a quarter present, Year is read with no check here, unlike GetDashboardStats.
            var quarterDates = GetQuarterDates(request.QuarterVal.Value, request.Year!.Value);
            dateFrom = quarterDates.StartDate;
            dateTo = quarterDates.EndDate;
        }
        else if (request.DateFrom.HasValue && request.DateTo.HasValue)
        {
            dateFrom = request.DateFrom.Value;
            dateTo = request.DateTo.Value;
        }
        else
        {
            return _iGeneralResponseMessageService.ErrorMessage(
                _localizer["DateRangeRequired"],
                400
            );
        }

        // 1. Get top 5 customers by invoice total
        var top5Customers = await _commonUOW.InvoiceMasterRepo
            .GetAll(i => i.CreationTime >= dateFrom && i.CreationTime <= dateTo,
                i => i.Client, i => i.Client.CityCodeNavigation)
            .WhereIf(request.Region != null, i => i.Client.CityCodeNavigation.RegionId == request.Region)
            .WhereIf(request.City != null, i => i.Client.CityCode == request.City)
            // Group by customer
            .GroupBy(i => new
            {
                AgentCode = i.Client.AgentCode,
                AgentName = i.Client.AgentName,
                ClientType = i.Client.ClientType,
                CityName = i.Client.CityCodeNavigation.CityName
            })
            .Select(g => new TopCustomerDto
            {
                CustomerId = g.Key.AgentCode,
                CustomerName = g.Key.AgentName,
                TotalSales = g.Sum(i => i.Net),
                TotalDeals = 0,                             // set after counting deals
                CustomerType = g.Key.ClientType.ToString(),
                City = g.Key.CityName
            })
            .OrderByDescending(c => c.TotalSales)
            .Take(5)
            .ToListAsync();

        // Skipping the second query when no invoices matched avoids an IN filter over an empty id
        // list.
        if (top5Customers.Any())
        {
            // 1. Get the IDs of the top 5 customers
            var customerIds = top5Customers
                .Select(c => c.CustomerId)
                .ToList();

            // 2. Query OfferOrderMaster directly and group by ClientId
            var dealsDict = await _commonUOW.OfferOrderMasterRepo
                .GetAll(o => o.CreationTime >= dateFrom && o.CreationTime <= dateTo && customerIds.Contains(o.ClientId)) 
                .WhereIf(request.Region != null, o => o.Client.CityCodeNavigation.RegionId == request.Region)
                .WhereIf(request.City != null, o => o.Client.CityCode == request.City)
                .GroupBy(o => o.ClientId)
                .Select(g => new { ClientId = g.Key, Count = g.Count() })
                .ToDictionaryAsync(x => x.ClientId, x => x.Count);

            // 3. Update the DTOs
            foreach (var customer in top5Customers)
            {
                // A client with invoices but no offer orders in the period keeps TotalDeals 0 and
                // Avg unset. When found, dealCount is at least 1 because it comes from a group
                // count, so the division is always defined. Example: sales 1000 over 4 deals gives
                // Avg 250.
                if (dealsDict.TryGetValue(customer.CustomerId, out var dealCount))
                {
                    customer.TotalDeals = dealCount;
                    customer.Avg = customer.TotalSales / dealCount;
                }
            }
        }
        return _iGeneralResponseMessageService.SuccessMessage(top5Customers);
    }

    // 4. Top Products
    public async Task<GeneralResponse> GetTopProducts(DashboardStatsRequest request)
    {
        DateTime dateFrom;
        DateTime dateTo;

        if (request.QuarterVal.HasValue)
        {
            var quarterDates = GetQuarterDates(request.QuarterVal.Value, request.Year!.Value);
            dateFrom = quarterDates.StartDate;
            dateTo = quarterDates.EndDate;
        }
        else if (request.DateFrom.HasValue && request.DateTo.HasValue)
        {
            dateFrom = request.DateFrom.Value;
            dateTo = request.DateTo.Value;
        }
        else
        {
            return _iGeneralResponseMessageService.ErrorMessage(
                _localizer["DateRangeRequired"],
                400
            );
        }

        // Groups order lines by item code, name, category name and image, using the creation time
        // of the parent offer order for the period. Example: lines of 3 and 2 units at price 20
        // give TotalQuantitySold 5 and TotalSalesAmount 100. Order status and deletion are not
        // filtered here.
        var allProducts = await _commonUOW.OfferOrderDetailRepo
            .GetAll(od => od.OfferOrderMaster.CreationTime >= dateFrom && od.OfferOrderMaster.CreationTime <= dateTo, 
                od => od.Item,od => od.Item.ServiceCategoryCodeNavigation, od=>od.OfferOrderMaster)
            .WhereIf(request.Region != null, od => od.OfferOrderMaster.Client.CityCodeNavigation.RegionId == request.Region)
            .WhereIf(request.City != null, od => od.OfferOrderMaster.Client.CityCode == request.City)
            .GroupBy(od => new
            {
               ProductId = od.Item.ServiceCode,
                od.Item.ServiceName,
                ProductCategory = od.Item.ServiceCategoryCodeNavigation.ServiceCategoryName,
                ImageUrl = od.Item.ImageUrl
            })
            .Select(g => new TopProductDto
            {
                ProductId = g.Key.ProductId,
                ProductName = g.Key.ServiceName,
                TotalQuantitySold = g.Sum(od => od.DeliveryQuantity),
                // Summing (Quantity * Price) for each line
                TotalSalesAmount = g.Sum(od => od.DeliveryQuantity * od.Price),
                ProductCategory = g.Key.ProductCategory,
                ImageUrl = g.Key.ImageUrl
            })
            .OrderByDescending(p => p.TotalSalesAmount)
            .Take(5)
            .ToListAsync();
        return _iGeneralResponseMessageService.SuccessMessage(allProducts);
    }

    // 4. All Products
    public async Task<GeneralResponse> GetAllProducts(DashboardStatsRequest request)
    {
        DateTime dateFrom;
        DateTime dateTo;

        if (request.QuarterVal.HasValue)
        {
            var quarterDates = GetQuarterDates(request.QuarterVal.Value, request.Year!.Value);
            dateFrom = quarterDates.StartDate;
            dateTo = quarterDates.EndDate;
        }
        else if (request.DateFrom.HasValue && request.DateTo.HasValue)
        {
            dateFrom = request.DateFrom.Value;
            dateTo = request.DateTo.Value;
        }
        else
        {
            return _iGeneralResponseMessageService.ErrorMessage(
                _localizer["DateRangeRequired"],
                400
            );
        }

        // Same grouping as GetTopProducts, but only lines whose parent order is not deleted and
        // has Approved status are counted; the result is still cut to the five highest sales
        // amounts.
        var allProducts = await _commonUOW.OfferOrderDetailRepo
            .GetAll(od => !od.OfferOrderMaster.IsDeleted && od.OfferOrderMaster.OfferOrderStatus == OfferOrderStatus.Approved && od.OfferOrderMaster.CreationTime >= dateFrom && od.OfferOrderMaster.CreationTime <= dateTo,
                od => od.Item, od => od.Item.ServiceCategoryCodeNavigation, od => od.OfferOrderMaster)
            .WhereIf(request.Region != null, od => od.OfferOrderMaster.Client.CityCodeNavigation.RegionId == request.Region)
            .WhereIf(request.City != null, od => od.OfferOrderMaster.Client.CityCode == request.City)
            .GroupBy(od => new
            {
                ProductId = od.Item.ServiceCode,
                od.Item.ServiceName,
                ProductCategory = od.Item.ServiceCategoryCodeNavigation.ServiceCategoryName,
                ImageUrl = od.Item.ImageUrl
            })
            .Select(g => new TopProductDto
            {
                ProductId = g.Key.ProductId,
                ProductName = g.Key.ServiceName,
                TotalQuantitySold = g.Sum(od => od.DeliveryQuantity),
                // Summing (Quantity * Price) for each line
                TotalSalesAmount = g.Sum(od => od.DeliveryQuantity * od.Price),
                ProductCategory = g.Key.ProductCategory,
                ImageUrl = g.Key.ImageUrl
            })
            .OrderByDescending(p => p.TotalSalesAmount)
            .Take(5)
            .ToListAsync();
        return _iGeneralResponseMessageService.SuccessMessage(allProducts);
    }

    // 5. Top Sales Persons
    public async Task<GeneralResponse> GetTopSalesPersons(DashboardStatsRequest request)
    {

        DateTime dateFrom;
        DateTime dateTo;

        if (request.QuarterVal.HasValue)
        {
            var quarterDates = GetQuarterDates(request.QuarterVal.Value, request.Year!.Value);
            dateFrom = quarterDates.StartDate;
            dateTo = quarterDates.EndDate;
        }
        else if (request.DateFrom.HasValue && request.DateTo.HasValue)
        {
            dateFrom = request.DateFrom.Value;
            dateTo = request.DateTo.Value;
        }
        else
        {
            return _iGeneralResponseMessageService.ErrorMessage(
                _localizer["DateRangeRequired"],
                400
            );
        }

        // --- First Query: Counts (OfferOrder) ---
        var counts = await _commonUOW.OfferOrderMasterRepo
            .GetAll(
                x => x.SalsePerson,
                x => x.Client,
                x => x.Client.CityCodeNavigation)
            .Where(x => x.CreationTime >= dateFrom && x.CreationTime <= dateTo && x.SalsePersonId.HasValue)
            .WhereIf(request.Region != null, x => x.Client.CityCodeNavigation.RegionId == request.Region)
            .WhereIf(request.City != null, x => x.Client.CityCode == request.City)
            .GroupBy(x => new { x.SalsePersonId, x.SalsePerson.EmployeeName })
            .Select(g => new TopSalesPersonDto
            {
                SalesPersonId = g.Key.SalsePersonId!.Value,
                SalesPersonName = g.Key.EmployeeName,
                TotalDeals = g.Count()
            })
            .ToListAsync();

        // --- Second Query: Sums (Invoice) ---
        var sums = await _commonUOW.InvoiceMasterRepo
            .GetAll(
                x => x.OfferOrder,
                x => x.OfferOrder.SalsePerson,
                x => x.Client,
                x => x.Client.CityCodeNavigation)
            .Where(x => x.CreationTime >= dateFrom && x.CreationTime <= dateTo && x.OfferOrder.SalsePersonId.HasValue)
            .WhereIf(request.Region != null, x => x.Client.CityCodeNavigation.RegionId == request.Region)
            .WhereIf(request.City != null, x => x.Client.CityCode == request.City)
            .GroupBy(x => new { x.OfferOrder.SalsePersonId, x.OfferOrder.SalsePerson.EmployeeName })
            .Select(g => new TopSalesPersonDto
            {
                SalesPersonId = g.Key.SalsePersonId!.Value,
                TotalSales = g.Sum(x => x.Net),
                SalesPersonName = g.Key.EmployeeName
            })
            .ToListAsync();

        // --- Outer Join using Lambda ---
        var topSalesPersons = counts
        .GroupJoin(
           sums,
            count => count.SalesPersonId,
            sum => sum.SalesPersonId,
            (count, sumCollection) => new TopSalesPersonDto
            {
                SalesPersonId = count.SalesPersonId,
                SalesPersonName = count.SalesPersonName,
                TotalDeals = count.TotalDeals,
                // If sum is missing, FirstOrDefault() returns null, so we use 0
                TotalSales = sumCollection.FirstOrDefault()?.TotalSales ?? 0
            })
        .OrderByDescending(x => x.TotalSales)
        .Take(5)
        .ToList();

        return _iGeneralResponseMessageService.SuccessMessage(topSalesPersons);
    }


    // 6. Monthly Sales vs Targets
    public async Task<GeneralResponse> GetMonthlySalesAndTargets()
    {
        var result = new List<MonthlySalesTargetDto>();
        // Uses local time, so the year boundary follows the server clock; each month runs three
        // queries, giving thirty-six database round trips per call.
        var currentYear = DateTime.Now.Year;

        for (int month = 1; month <= 12; month++)
        {
            // Months are built from the first day at midnight; the request filters and region/city
            // are not applied to any monthly figure.
            var from = new DateTime(currentYear, month, 1);
            // This is the last moment of the last day of the month. Example: for February 2024,
            // from is 1 Feb and to is the end of 29 Feb.
            var to = from.AddMonths(1).AddTicks(-1);

            // 1. Total Sales from OfferOrderMaster
            decimal totalSales = await _commonUOW.OfferOrderMasterRepo
                .GetAll(a => !a.IsDeleted && a.CreationTime >= from && a.CreationTime <= to && a.OfferOrderStatus == OfferOrderStatus.Approved)
                .SumAsync(a => a.TotalPriceBeforVAT - a.TotalDiscount);

            // This sum covers non-deleted orders whose status is neither Approved nor Cancel;
            // added to the approved sum, the monthly total is every non-deleted order not in
            // Cancel status, valued as price before VAT minus discount.
            var Cancelledle = await _commonUOW.OfferOrderMasterRepo
               .GetAll(a => !a.IsDeleted && a.CreationTime >= from && a.CreationTime <= to && a.OfferOrderStatus != OfferOrderStatus.Approved && a.OfferOrderStatus != OfferOrderStatus.Cancel)
               .SumAsync(a => a.TotalPriceBeforVAT - a.TotalDiscount);

            totalSales = totalSales + Cancelledle;

            // 2. Employee Target for this month
            decimal itemTarget = await _commonUOW.EmployeeTargetRepo
                .GetAll(a => !a.IsDeleted && a.TargetType == TargetType.Items && a.DateFrom <= to && a.DateTo >= from)
                .SumAsync(a => a.Cost);

            result.Add(new MonthlySalesTargetDto
            {
                Month = from.ToString("MMMM"),
                TotalSales = totalSales,
                EmployeeItemTarget = itemTarget
            });
        }

        return _iGeneralResponseMessageService.SuccessMessage(result);
    }

    public async Task<GeneralResponse> GetMonthlyCollectionAndTargets()
    {
        var result = new List<MonthlyCollectionTargetDto>();
        var currentYear = DateTime.Now.Year;

        for (int month = 1; month <= 12; month++)
        {
            var from = new DateTime(currentYear, month, 1);
            // Same inclusive month bounds as in GetMonthlySalesAndTargets: first day at midnight
            // up to the last tick of the last day.
            var to = from.AddMonths(1).AddTicks(-1);

            // Collection targets use the same overlap rule as item targets, so a multi-month
            // target's full Cost appears in each overlapped month.
            decimal totalTarget = await _commonUOW.EmployeeTargetRepo
              .GetAll(a => !a.IsDeleted && a.TargetType == TargetType.Collection && a.DateFrom <= to && a.DateTo >= from)
              .SumAsync(a => a.Cost);


            // Actual collection is summed by record creation time within the month, excluding
            // deleted records; SumAsync over no rows yields 0.
            decimal ActualtCollection = await _commonUOW.ClientCollectionRepo
              .GetAll(a => !a.IsDeleted &&  a.CreationTime >= from && a.CreationTime <= to)
              .SumAsync(a => a.Cost);

            result.Add(new MonthlyCollectionTargetDto
            {
                Month = from.ToString("MMMM"),
                EmployeeTargetCollection = totalTarget,
                ActualtCollection = ActualtCollection
            });
        }

        return _iGeneralResponseMessageService.SuccessMessage(result);
    }



    /// <summary>
    /// Builds three filter expressions so that the location condition can be appended once and
    /// still run as SQL through the repository aggregate methods.
    /// </summary>
    private async Task<Stats> GetStatsForPeriod(DateTime dateFrom, DateTime dateTo, int? region, int? city)
    {
        var stats = new Stats();

        // The lambdas capture dateFrom, dateTo, region and city, so the query provider reads them
        // as parameters rather than fixed constants.
        Expression<Func<InvoiceMaster, bool>> invoiceFilter = i => i.CreationTime >= dateFrom && i.CreationTime <= dateTo;
        Expression<Func<OfferOrderMaster, bool>> orderFilter = o => o.CreationTime >= dateFrom && o.CreationTime <= dateTo;
        // New customers are agents whose CreatedDate falls in the period, not clients with a first
        // invoice or order in it.
        Expression<Func<TbAgent, bool>> agentFilter = a => a.CreatedDate >= dateFrom && a.CreatedDate <= dateTo;
        // The location clause is only appended when at least one value is given; inside it, a null
        // region or city reduces its half to true. Example: region 2 with null city keeps rows
        // whose city belongs to region 2.
        if (region != null || city != null)
        {
            // Uses the project's own ExpressionExtensions.And through the alias, not the LinqKit
            // extension of the same purpose.
            invoiceFilter = ExpressionExtensions.And(invoiceFilter, i =>
                (region == null || i.Client.CityCodeNavigation.RegionId == region) &&
                (city == null || i.Client.CityCode == city)
            );
            orderFilter = ExpressionExtensions.And(orderFilter, o =>
                (region == null || o.Client.CityCodeNavigation.RegionId == region) &&
                (city == null || o.Client.CityCode == city)
            );
            agentFilter = ExpressionExtensions.And(agentFilter, a =>
                (region == null || a.CityCodeNavigation.RegionId == region) &&
                (city == null || a.CityCode == city)
            );
        }
        // Revenue is the sum of invoice Net, whereas the monthly sales figures use order price
        // before VAT minus discount, so the two are not directly comparable.
        stats.TotalRevenue = await _commonUOW.InvoiceMasterRepo.SumAsync(invoiceFilter, i => i.Net);

        stats.TotalDeals = await _commonUOW.OfferOrderMasterRepo.CountAsync(orderFilter);

        stats.NewCustomers = await _commonUOW.AgentRepo.CountAsync(agentFilter);

        return stats;
    }

    /// <summary>
    /// Returns inclusive start and end days for a quarter. The end is the last moment of the last day. A
    /// null or unknown quarter throws ArgumentException, and the public methods do not catch it.
    /// </summary>
    private (DateTime StartDate, DateTime EndDate) GetQuarterDates(Quarter? quarter, int year)
    {
        // Each end date is midnight of the last day plus one day minus one tick. Example: Q1 of
        // 2024 gives 1 January 00:00 to 31 March 23:59:59.9999999, so records at any time on 31
        // March fall inside.
        return quarter switch
        {
            Quarter.Q1 => (new DateTime(year, 1, 1), new DateTime(year, 3, 31).AddTicks(TimeSpan.TicksPerDay - 1)),
            Quarter.Q2 => (new DateTime(year, 4, 1), new DateTime(year, 6, 30).AddTicks(TimeSpan.TicksPerDay - 1)),
            Quarter.Q3 => (new DateTime(year, 7, 1), new DateTime(year, 9, 30).AddTicks(TimeSpan.TicksPerDay - 1)),
            Quarter.Q4 => (new DateTime(year, 10, 1), new DateTime(year, 12, 31).AddTicks(TimeSpan.TicksPerDay - 1)),
            _ => throw new ArgumentException("Invalid quarter value")
        };
    }
}
