/*
 * Turns sales, collection, customer, invoice and store data into rendered report files returned as
 * byte arrays. Each public report method loads rows through the unit-of-work repositories and
 * shapes them into report DTOs. It then passes those rows to the private Report helper, which
 * loads an .rdl definition from the web root's reports folder, binds the rows and renders the
 * output. All methods take the same parameter object. Its salesperson and city ids arrive as
 * strings, parsed as a comma-separated list in GetTarget and as a single value elsewhere. Some
 * filters run in the database and others in memory after ToListAsync.
 */
using System.Linq.Expressions;
using Application.IBusiness.Common;
using Core.Common.Extensions;
using Cyvato.Soldaro.Application.Dtos.Report;
using Cyvato.Soldaro.Application.IBusiness.Report;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Enums;
using LinqKit;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Reporting.NETCore;

namespace Cyvato.Soldaro.Application.Business.Report
{
    /// <summary>
    /// Each public report method pairs one data-gathering method with one .rdl file name. The .rdl
    /// file must exist under the web root's reports folder.
    /// </summary>
    public class ReportBuilderBl : IReportBuilderBl
    {
        /// <summary>
        /// Unit of work whose repositories (employees, targets, orders, invoices, agents, services,
        /// collections) supply every report's data.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        private readonly ICurrentUser _currentUser;

        /// <summary>
        /// Supplies "now" for the 90-day activity window and the three-month new-customer window.
        /// </summary>
        private readonly IClockService _iClockService;
        /// <summary>
        /// Its WebRootPath is the base folder for locating .rdl files in Report.
        /// </summary>
        private readonly IWebHostEnvironment _iWebHostEnvironment;
        private readonly IGeneralResponseMessageService _responseMessageService;

        public ReportBuilderBl(ICommonUOW commonUOW, ICurrentUser currentUser,
            IWebHostEnvironment iWebHostEnvironment, IClockService iClockService,
            IGeneralResponseMessageService responseMessageService)
        {
            _commonUOW = commonUOW;
            _currentUser = currentUser;
            _iWebHostEnvironment = iWebHostEnvironment;
            _iClockService = iClockService;
            _responseMessageService = responseMessageService;
        }

        #region targetSalseAndCollection report

        /// <summary>
        /// Renders one row per active salesperson from GetTarget, with an empty report parameter
        /// list.
        /// </summary>
        public async Task<byte[]> GetTargetSalseAndCollectionReport(
            TargetSalseAndCollectionReportParam param)
        {
            var dto = await GetTarget(param);
            var reportName = "TargetSalseAndCollectionReport.rdl";
            var reportParams = new List<ReportParameter>();
            var result = Report(reportName, dto, reportParams);
            return result;
        }

        /// <summary>
        /// Gathers one row per salesperson and issues several queries per person inside the loop,
        /// so the cost grows with the number of salespeople.
        /// </summary>
        private async Task<List<TargetSalseAndCollectionReportDto>>
            GetTarget(
                TargetSalseAndCollectionReportParam param)
        {
            var l = new List<TargetSalseAndCollectionReportDto>();
            var SalesPersons = new List<int>();
            var cities = new List<int>();
            // Ids arrive as text such as "3,7", which becomes [3, 7]. An empty piece, as in
            // "3,,7", or a non-numeric piece makes int.Parse throw.
            if (!string.IsNullOrEmpty(param.SalesPersonId))
            {
                SalesPersons = param.SalesPersonId.Split(',').Select(a => int.Parse(a)).ToList();
            }
            if (!string.IsNullOrEmpty(param.CityId))
            {
                cities = param.CityId.Split(',').Select(a => int.Parse(a)).ToList();
            }
            // The cast to the nullable enum lets the group comparison run against a nullable
            // column. Only non-deleted, active employees in the SalesPerson group are kept.
            var x = _commonUOW.EmployeeRepo
                .GetAll(a => !a.IsDeleted && a.IsActive &&
                (UserType?)a.EmployeeGroup == UserType.SalesPerson);
            // With no ids given, every matching salesperson gets a row.
            if (SalesPersons.Any())
                x = x.Where(a => SalesPersons.Contains(a.EmployeeCode));

            // Only the code and name are needed, because every other figure is queried per person
            // below.
            var people = await x.Select(a => new { a.EmployeeCode, a.EmployeeName })
                .ToListAsync();
            // Sales and collections run to the end of the last selected day.
            var createdTo = param.DateTo.Date.AddDays(1).AddTicks(-1);
            foreach (var person in people)
            {
                var dto = new TargetSalseAndCollectionReportDto();
                dto.SaleName = person.EmployeeName;
                dto.Region = "-";
                dto.DateFrom = param.DateFrom;
                dto.DateTo = param.DateTo;
                // The item target must cover the whole selected range, starting on or before
                // DateFrom and ending on or after DateTo. When several match, the first returned
                // row is used with no ordering.
                var target = await _commonUOW.EmployeeTargetRepo.GetAll(a =>
                a.EmployeeId == person.EmployeeCode &&
                !a.IsDeleted &&
                a.DateFrom <= param.DateFrom &&
                a.DateTo >= param.DateTo &&
                a.TargetType == TargetType.Items
                ).Select(a => new { a.Cost, a.DateFrom, a.DateTo }).FirstOrDefaultAsync();

                // Yields the type's default when no collection target matches, and the zero check
                // further down treats that as having no collection target.
                var TargetCollection = await _commonUOW.EmployeeTargetRepo.GetAll(a =>
                a.EmployeeId == person.EmployeeCode &&
                !a.IsDeleted &&
                a.DateFrom <= param.DateFrom &&
                a.DateTo >= param.DateTo &&
                a.TargetType == TargetType.Collection
                )
                .Select(a => a.Cost).FirstOrDefaultAsync();
                // Without an item target all sales fields are zeroed. The collection section below
                // still runs on its own.
                if (target == null)
                {
                    ResetTargetSales(dto);
                }
                else
                {
                    dto.EmployeeItemTarget = target.Cost;
                    dto.EmployeeTargetCollection = TargetCollection;
                    //! from --> to of target
                    var from = new DateTime(target.DateFrom.Year, target.DateFrom.Month,
                        target.DateFrom.Day);
                    // Dropping the time parts makes the day count below depend only on calendar
                    // dates.
                    var to =
                        new DateTime(target.DateTo.Year, target.DateTo.Month,
                            target.DateTo.Day);
                    //* number of days in target periode
                    int numOfDays = (((to.Date - from.Date).Days) + 1);
                    //* the average of items in this target periode depend on from and to dates of the target
                    dto.AVGItemTarget = Math.Round(target.Cost / (decimal)numOfDays, 2);
                    //* numOfDays of periode that user selected
                    int numOfAvailabelDays =
                        ((param.DateTo.Date - param.DateFrom.Date).Days) + 1;

                    //* item target depend on avg of item multipied by numOfAvailabelDays
                    var dd = Math.Round(
                        (target.Cost / (decimal)numOfDays) * (decimal)numOfAvailabelDays, 2);
                    // Example: a target of 3000 over 1–30 Jan gives 30 days and an average of
                    // 100.00. A 10-day selection then gives 1000.00, computed from the unrounded
                    // average.
                    dto.ItemTargetToDate = dd;

                    // Only orders whose status is Finished count as completed sales.
                    // The amount is the price before VAT minus the discount.
                    dto.SalesToDate =
                        await _commonUOW.OfferOrderMasterRepo.GetAll(a =>
                        a.SalsePersonId == person.EmployeeCode && !a.IsDeleted
                        && a.CreationTime >= param.DateFrom
                        && a.CreationTime <= createdTo
                        && (OfferOrderStatus?)a.OfferOrderStatus == OfferOrderStatus.Finished,
                            a => a.Client, s => s.Client.CityCodeNavigation)
                        .WhereIf(cities.Any(),
                            a => cities.Contains(a.Client.CityCode))
                        .SumAsync(a => a.TotalPriceBeforVAT - a.TotalDiscount);
                    dto.SalesOrderToDate =
                        await _commonUOW.OfferOrderMasterRepo.GetAll(a =>
                        a.SalsePersonId == person.EmployeeCode && !a.IsDeleted
                        && a.CreationTime >= param.DateFrom
                        && a.CreationTime <= createdTo
                        && (OfferOrderStatus?)a.OfferOrderStatus != OfferOrderStatus.Finished
                        && (OfferOrderStatus?)a.OfferOrderStatus != OfferOrderStatus.Cancel)
                        .SumAsync(a => a.TotalPriceBeforVAT - a.TotalDiscount);
                    // Sums open orders, meaning any status other than Finished or Cancel, with the
                    // same city filter as completed sales.
                    dto.SalesOrderToDate =
                        await _commonUOW.OfferOrderMasterRepo.GetAll(a =>
                        a.SalsePersonId == person.EmployeeCode && !a.IsDeleted
                        && a.CreationTime >= param.DateFrom
                        && a.CreationTime <= createdTo
                        && (OfferOrderStatus?)a.OfferOrderStatus != OfferOrderStatus.Finished
                        && (OfferOrderStatus?)a.OfferOrderStatus != OfferOrderStatus.Cancel,
                            a => a.Client, s => s.Client.CityCodeNavigation)
                        .WhereIf(cities.Any(),
                            a => cities.Contains(a.Client.CityCode))
                        .SumAsync(a => a.TotalPriceBeforVAT - a.TotalDiscount);

                    // The total is completed sales plus open orders.
                    dto.TotalSales = dto.SalesToDate + dto.SalesOrderToDate;
                    // A non-positive target yields 0 instead of dividing. Example: 1500 completed
                    // against a target of 3000 gives 50.00.
                    dto.TotalSalesPrecetageFromTarget = dto.EmployeeItemTarget <= 0 ?
                        0 : Math.Round(dto.SalesToDate / dto.EmployeeItemTarget * 100, 2);
                    // The result goes negative when total sales exceed the target.
                    dto.TotalSalesDiff = dto.EmployeeItemTarget - dto.TotalSales;
                    // A non-positive prorated target yields 0 instead of dividing.
                    dto.SalesPrecentageFromDate = dto.ItemTargetToDate <= 0 ?
                        0 : Math.Round(dto.SalesOrderToDate / dto.ItemTargetToDate * 100, 2);
                }
                // Runs whether or not an item target exists. When none does, the collection target
                // is set only here.
                if (TargetCollection == 0)
                    ResetTargetCollection(dto);
                else
                {
                    dto.EmployeeTargetCollection = TargetCollection;

                    // Matches collections by the employee who created them, not by a salesperson
                    // field. The city filter is not applied here.
                    var q = await _commonUOW.ClientCollectionRepo.GetAll(a =>
                        !a.IsDeleted
                        && a.Creator.EmployeeCode == person.EmployeeCode
                        && a.CreationTime >= param.DateFrom
                        && a.CreationTime <= createdTo)
                        .SumAsync(a => a.Cost);
                    dto.ActualtCollection = q;
                    // Example: 2500 collected against a target of 5000 gives 50.00. A non-positive
                    // target yields 0.
                    dto.PrecentageCollection = dto.EmployeeTargetCollection <= 0 ?
                        0 : Math.Round(dto.ActualtCollection /
                        dto.EmployeeTargetCollection * 100, 2);
                }
                l.Add(dto);
            }
            return l;
        }

        /// <summary>
        /// Zeroes every sales-target field of a row and leaves the collection fields untouched.
        /// </summary>
        public void ResetTargetSales(TargetSalseAndCollectionReportDto dto)
        {
            dto.EmployeeItemTarget = 0;
            dto.AVGItemTarget = 0;
            dto.SalesToDate = 0;
            dto.SalesOrderToDate = 0;
            dto.SalesOrderToDate = 0;
            dto.TotalSales = 0;
            dto.TotalSalesPrecetageFromTarget = 0;
            dto.TotalSalesDiff = 0;
            dto.SalesPrecentageFromDate = 0;
        }

        /// <summary>
        /// Zeroes only the collection fields of a row.
        /// </summary>
        public void ResetTargetCollection(TargetSalseAndCollectionReportDto dto)
        {
            dto.EmployeeTargetCollection = 0;
            dto.ActualtCollection = 0;
            dto.PrecentageCollection = 0;
        }

        #endregion

        #region ComprehensiveSalesReport
        public async Task<byte[]> ComprehensiveSalesReport(TargetSalseAndCollectionReportParam param)
        {
            var result = await Test(param);
            var reportName = "ComprehensiveSalesReport.rdl";
            return Report(reportName, result);
        }
        #endregion

        #region DebtRepor

        public async Task<byte[]> DebtReport(TargetSalseAndCollectionReportParam param)
        {
            var result = await Test(param);
            var reportName = "DebtReport.rdl";
            return Report(reportName, result);
        }

        #endregion

        #region ActiveAndInactiveCustomersReport

        /// <summary>
        /// Renders one row per company customer from GetActiveInactiveCustomers.
        /// </summary>
        public async Task<byte[]> ActiveAndInactiveCustomersReport(TargetSalseAndCollectionReportParam param)
        {
            var result = await GetActiveInactiveCustomers(param);
            var reportName = "ActiveInactiveCustomersReport.rdl";
            return Report(reportName, result);
        }

        private async Task<List<ActiveInactiveCustomerReportDto>> GetActiveInactiveCustomers(
            TargetSalseAndCollectionReportParam param)
        {
            var now = _iClockService.Now;

            // Loads company clients that are not deleted, together with all of their invoices,
            // which are filtered in memory later.
            var customers = _commonUOW.AgentRepo.GetAll(c => !c.IsDeleted && c.ClientType == ClientType.Company,
                c => c.InvoiceMasters);

            if (param.CustomerIds != null && param.CustomerIds.Any())
                customers = customers.Where(c => param.CustomerIds.Contains(c.AgentCode));
            // CityId is compared as a whole string, so it matches a single id only. A list such as
            // "3,7" matches no customer.
            if (!string.IsNullOrWhiteSpace(param.CityId))
                customers = customers.Where(c => c.CityCode.ToString() == param.CityId);
            if (!string.IsNullOrWhiteSpace(param.SalesPersonId))
                customers = customers.Where(c => c.SalesPersonId.ToString() == param.SalesPersonId);

            // Customers are materialised first, and each row is then computed in memory from its
            // loaded invoices.
            var result = (await customers.ToListAsync()).Select(c =>
            {
                // Deleted invoices are excluded here because the include loaded all of them.
                var invoices = c.InvoiceMasters.Where(i => !i.IsDeleted).ToList();
                var lastInvoice = invoices.OrderByDescending(i => i.CreationTime).FirstOrDefault();
                var totalDebt = invoices.Sum(i => i.Net);
                var paid = invoices.Sum(i => i.PaidAmount);
                // Example: Dept 200 plus one invoice with Net 1000 and PaidAmount 600 gives a
                // remaining debt of 600.
                var remaining = c.Dept + invoices.Sum(i => i.Net - i.PaidAmount);
                // IsActive requires a last invoice within 90 days of now. With no invoices the
                // lifted comparison against null is false, so the customer counts as inactive.
                return new ActiveInactiveCustomerReportDto
                {
                    Id = c.OdooId ?? 0,
                    CustomerName = c.AgentName,
                    IsActive = lastInvoice?.CreationTime >= now.AddDays(-90),
                    InvoiceCount = invoices.Count,
                    TotalSales = totalDebt,
                    TotalDebt = totalDebt,
                    RemainingDebt = remaining,
                    LastInvoiceDate = lastInvoice?.CreationTime
                };
            }).ToList();

            return result;
        }

        #endregion

        #region newCustomersReport

        /// <summary>
        /// Renders company customers created in the last three months from GetNewCustomers.
        /// </summary>
        public async Task<byte[]> NewCustomersReport(TargetSalseAndCollectionReportParam param)
        {
            var result = await GetNewCustomers(param);
            var reportName = "NewCustomersReport.rdl";
            return Report(reportName, result);
        }

        private async Task<List<NewCustomerReportDto>> GetNewCustomers(TargetSalseAndCollectionReportParam param)
        {
            // This is three calendar months back from now, not a fixed 90 days.
            var threeMonthsAgo = _iClockService.Now.AddMonths(-3);
            var customers = _commonUOW.AgentRepo.GetAll(c =>
                !c.IsDeleted
                && c.ClientType == ClientType.Company
                && c.CreatedDate >= threeMonthsAgo);

            if (param.CustomerIds != null && param.CustomerIds.Any())
                customers = customers.Where(c => param.CustomerIds.Contains(c.AgentCode));
            if (!string.IsNullOrWhiteSpace(param.CityId))
                customers = customers.Where(c => c.CityCode.ToString() == param.CityId);
            if (!string.IsNullOrWhiteSpace(param.SalesPersonId))
                customers = customers.Where(c => c.SalesPersonId.ToString() == param.SalesPersonId);

            // The filtered include loads only non-deleted invoices, so the first-invoice lookup
            // below needs no further deleted check.
            return (
                await customers
                    .Include(c => c.CityCodeNavigation)
                    .Include(c => c.SalesPerson)
                    .Include(c => c.InvoiceMasters.Where(i => !i.IsDeleted))
                    .ToListAsync())
                .Select(c =>
                {
                    // InvoiceValue is the Total of the customer's earliest invoice, or 0 when the
                    // customer has none.
                    var invoice = c.InvoiceMasters.OrderBy(i => i.CreationTime).FirstOrDefault();
                    return new NewCustomerReportDto
                    {
                        Id = c.OdooId ?? 0,
                        CustomerName = c.AgentName,
                        CreatedDate = c.CreatedDate,
                        City = c.CityCodeNavigation?.CityName ?? "-",
                        SalespersonName = c.SalesPerson?.EmployeeName ?? "-",
                        InvoiceValue = invoice?.Total ?? 0
                    };
                })
                .ToList();
        }
        #endregion

        #region customerIteamsAccountsReport
        /// <summary>
        /// Renders purchased and not-purchased item counts per customer from
        /// GetCustomerItemCountsWithDetails.
        /// </summary>
        public async Task<byte[]> CustomersAndItemsCountReport(TargetSalseAndCollectionReportParam param)
        {
            var result = await GetCustomerItemCountsWithDetails(param);
            var reportName = "CustomersAndItemsCountReport.rdl";
            return Report(reportName, result);
        }
        private async Task<List<CustomerItemDetailReportDto>>
            GetCustomerItemCountsWithDetails(TargetSalseAndCollectionReportParam param)
        {
            // Loads the non-deleted service catalogue once and shares it across all customers when
            // counting.
            var allItems = await _commonUOW.ServiceRepo.GetAll(s => !s.IsDeleted)
                .Select(s => new ItemDto
                {
                    ItemId = s.ServiceCode,
                    ItemName = s.ServiceName,
                    CreationTime = s.CreatedDate
                }).ToListAsync();

            // Only the salesperson and customer filters apply here; CityId is not used.
            var customers = _commonUOW.AgentRepo
                .GetAll(c => !c.IsDeleted && c.ClientType == ClientType.Company);

            if (!string.IsNullOrWhiteSpace(param.SalesPersonId))
                customers = customers.Where(c =>
                    c.SalesPersonId.ToString() == param.SalesPersonId);

            if (param.CustomerIds != null && param.CustomerIds.Any())
                customers = customers.Where(c =>
                    param.CustomerIds.Contains(c.AgentCode));

            // Eagerly loads invoices, their offer orders and order details in one query, with
            // deleted rows filtered in memory afterwards.
            var allCustomers = await customers
                .Include(c => c.InvoiceMasters)
                    .ThenInclude(im => im.OfferOrder)
                        .ThenInclude(oi => oi.OfferOrderDetails)
                .ToListAsync();

            // Filters on the customer's creation date, not on invoice dates. It runs in memory and
            // only when both dates are set.
            if (param.DateFrom != default && param.DateTo != default)
                allCustomers = allCustomers
                    .Where(d => d.CreatedDate.Date >= param.DateFrom.Date &&
                        d.CreatedDate.Date <= param.DateTo.Date)
                    .ToList();

            var result = allCustomers.Select(c =>
            {
                // Collects the distinct item ids from non-deleted details of non-deleted invoices
                // that have an offer order.
                var purchasedItemIds = c.InvoiceMasters
                    .Where(im => !im.IsDeleted && im.OfferOrder != null)
                    .SelectMany(im => im.OfferOrder.OfferOrderDetails)
                    .Where(d => !d.IsDeleted)
                    .Select(d => d.ItemId)
                    .Distinct()
                    .ToList();

                // The two counts always add up to the catalogue size, so a purchased id missing
                // from the catalogue is not counted. Example: 10 catalogue items and 3 purchased
                // ids, one of them outside the catalogue, give 2 purchased and 8 not purchased.
                var purchased = allItems.Where(i => purchasedItemIds.Contains(i.ItemId)).ToList();
                var notPurchased = allItems.Where(i => !purchasedItemIds.Contains(i.ItemId)).ToList();

                return new CustomerItemDetailReportDto
                {
                    CustomerName = c.AgentName,
                    PurchasedItemCount = purchased.Count,
                    NotPurchasedItemCount = notPurchased.Count,
                };
            }).ToList();

            return result;
        }


        #endregion

        #region performanceReport

        /// <summary>
        /// Renders a single summary row from GetSalespersonPerformanceData.
        /// </summary>
        public async Task<byte[]> PerformanceReport(TargetSalseAndCollectionReportParam param)
        {
            var dto = await GetSalespersonPerformanceData(param);
            var reportName = "SalespersonPerformanceReport.rdl";
            var result = Report(reportName, dto);
            return result;
        }
        private async Task<List<SalespersonPerformanceReportDto>>
            GetSalespersonPerformanceData(
                TargetSalseAndCollectionReportParam param)
        {
            // Loads every non-deleted order with its client, city, salesperson and details, then
            // applies all filters in memory.
            var all = await _commonUOW.OfferOrderMasterRepo.GetAll(o => !o.IsDeleted,
                            a => a.Client, s => s.Client.CityCodeNavigation, o => o.SalsePerson,
                            o => o.OfferOrderDetails)
                .ToListAsync();
            if (!string.IsNullOrWhiteSpace(param.SalesPersonId))
                all = all.Where(d => d.SalsePersonId.ToString() == param.SalesPersonId).ToList();
            // The date filter applies only when both dates are set. It reads CreationTime.Value,
            // so an order with a null creation time throws.
            if (param.DateFrom != default && param.DateTo != default)
                all = all.Where(d => d.CreationTime.Value.Date >= param.DateFrom.Date &&
                    d.CreationTime.Value.Date <= param.DateTo.Date).ToList();

            // Customer ids are matched against the client's AgentCode on each order.
            if (param.CustomerIds != null && param.CustomerIds.Any())
                all = all.Where(c => param.CustomerIds.Contains(c.Client.AgentCode)).ToList();
            if (param.StoreIds != null && param.StoreIds.Any())
                all = all.Where(c => c.StoreId.HasValue && param.StoreIds.Contains(c.StoreId.Value)).ToList();

            // The per-client groups are used only for the customer count in the summary below.
            var customerPerformance = all
                .GroupBy(o => o.ClientId)
                .Select(g =>
                {
                    var client = g.First().Client;
                    return new CustomerPerformanceDto
                    {
                        CustomerName = client.AgentName,
                        InvoiceCount = g.Count(),
                        TotalInvoiceValue = g.Sum(x => x.NetPrice),
                        TotalCartons = g.Sum(x => x.TotalQuantity)
                    };
                }).ToList();

            // City and salesperson name come from the first remaining order, or "-" when no orders
            // remain.
            var city = all.FirstOrDefault()?.Client?.CityCodeNavigation?.CityName ?? "-";
            var salespersonName = all.FirstOrDefault()?.SalsePerson?.EmployeeName ?? "-";

            var result = new SalespersonPerformanceReportDto
            {
                City = city,
                SalespersonName = salespersonName,
                InvoiceCount = all.Count(),
                CustomerCount = customerPerformance.Count,
                TotalCartons = all.Sum(x => x.TotalQuantity),
                TotalInvoiceValue = all.Sum(x => x.NetPrice)
            };

            // The report data source takes a list, so the single summary row is wrapped in one.
            return [result];
        }
        #endregion
        /// <summary>
        /// Renders approved quantities per store and item from GetSoldItemsPerStore.
        /// </summary>
        public async Task<byte[]> SoldItemsByWarehouseInCartonsReport(TargetSalseAndCollectionReportParam param)
        {
            var result = await GetSoldItemsPerStore(param);
            var reportName = "SoldItemsByWarehouseInCartonsReport.rdl";
            return Report(reportName, result);
        }
        private async Task<List<StoreSoldItemReportDto>> GetSoldItemsPerStore(
            TargetSalseAndCollectionReportParam param)
        {
            // Only order lines with a positive approved quantity count. The date condition is true
            // for every row when either date is unset, so no date filter applies then.
            var invoices = await _commonUOW.OfferOrderDetailRepo
            .GetAll(
                d => !d.IsDeleted && d.ApprovedQuantity > 0)
            .Include(d => d.Item)
            .Include(d => d.OfferOrderMaster)
            .ThenInclude(m => m.Store)
            .Where(d =>
            param.DateFrom == default || param.DateTo == default ? true :
            d.OfferOrderMaster.CreationTime.Value.Date >= param.DateFrom.Date &&
                 d.OfferOrderMaster.CreationTime.Value.Date <= param.DateTo.Date)
            .WhereIf(!string.IsNullOrWhiteSpace(param.SalesPersonId),
                d => d.OfferOrderMaster.SalsePersonId.ToString() == param.SalesPersonId)
            .WhereIf(param.CustomerIds != null && param.CustomerIds.Any(),
            c => param.CustomerIds
            .Contains(c.OfferOrderMaster.ClientId))
            .WhereIf(param.StoreIds != null && param.StoreIds.Any(),
            c => param.StoreIds
            .Contains(c.OfferOrderMaster.StoreId!.Value))
            .ToListAsync();

            // Lines whose order has no store are dropped. Rows are grouped by the store's NameAr
            // and the item's ServiceName, so two stores sharing a name merge into one row.
            return invoices
                .Where(i => i.OfferOrderMaster.Store != null)
                .GroupBy(i => new { i.OfferOrderMaster.Store.NameAr, i.Item.ServiceName })
                .Select(g => new StoreSoldItemReportDto
                {
                    StoreName = g.Key.NameAr,
                    ItemName = g.Key.ServiceName,
                    TotalApprovedQuantity = g.Sum(x => x.ApprovedQuantity),
                })
                .OrderBy(r => r.StoreName)
                .ThenBy(r => r.ItemName)
                .ToList();
        }

        #region MonthlyStoreDeliveryReport
        /// <summary>
        /// Renders per-store invoice counts, cartons and daily averages from
        /// GetMonthlyStoreDeliveryReport.
        /// </summary>
        public async Task<byte[]> MonthlyDeliveriesReport(TargetSalseAndCollectionReportParam param)
        {
            var dto = await GetMonthlyStoreDeliveryReport(param);
            var reportName = "MonthlyDeliveriesReport.rdl";
            var result = Report(reportName, dto);
            return result;
        }
        /// <summary>
        /// Public, and it returns the rows themselves, so it can be used without rendering.
        /// </summary>
        public async Task<List<MonthlyStoreDeliveryReportDto>> GetMonthlyStoreDeliveryReport(
            TargetSalseAndCollectionReportParam param)
        {
            // These bounds serve only the day count for the average. The date filter below uses
            // the parameter dates directly.
            var from = param.DateFrom.Date;
            var to = param.DateTo.Date.AddDays(1).AddTicks(-1);

            // Only non-deleted invoices whose offer order has a store are kept. This makes the
            // StoreId!.Value access in the projection hold.
            var im = _commonUOW.InvoiceMasterRepo
                .GetAll(i => !i.IsDeleted &&
                i.OfferOrder != null && i.OfferOrder.StoreId != null)
                .Include(i => i.OfferOrder)
                .ThenInclude(o => o.Store)
                .Include(i => i.OfferOrder.Client)
                .AsQueryable();
            if (param.DateFrom != default && param.DateTo != default)
                im = im.Where(d => d.OfferOrder.CreationTime.Value.Date >= param.DateFrom.Date && d.OfferOrder.CreationTime.Value.Date <= param.DateTo.Date);

            // SalesPersonId must be a single integer here. A list such as "3,7" makes int.Parse
            // throw.
            if (!string.IsNullOrEmpty(param.SalesPersonId))
            {
                var spId = int.Parse(param.SalesPersonId);
                im = im.Where(i => i.OfferOrder.SalsePersonId == spId);
            }
            // CityId must likewise be a single integer, matched against the order client's city
            // code.
            if (!string.IsNullOrEmpty(param.CityId))
            {
                var cityId = int.Parse(param.CityId);
                im = im.Where(i => i.OfferOrder.Client.CityCode == cityId);
            }
            // Customer ids are matched against the invoice's own ClientId.
            if (param.CustomerIds != null && param.CustomerIds.Any())
                im = im.Where(c => param.CustomerIds.Contains(c.ClientId));

            // Invoices are grouped in memory by store id and store name.
            var result = (await im.ToListAsync())
            .GroupBy(i => new
            {
                i.OfferOrder.StoreId,
                i.OfferOrder.Store.NameAr
            })
            .Select(g =>
            {
                var totalInvoiceCount = g.Count();
                // Cartons are summed from each invoice's offer order TotalQuantity.
                var totalCartonQuantity = g.Sum(x => x.OfferOrder.TotalQuantity);
                // Example: 1–31 Mar gives 31 days, and 62 invoices then average 2.00 per day. With
                // both dates unset, days is 1 and the average equals the count.
                var days = (to.Date - from.Date).TotalDays + 1;
                var dailyAvgInvoices = Math.Round((double)totalInvoiceCount / days, 2);

                return new MonthlyStoreDeliveryReportDto
                {
                    StoreId = g.Key.StoreId!.Value,
                    StoreName = g.Key.NameAr,
                    InvoiceCount = totalInvoiceCount,
                    TotalCartonQuantity = totalCartonQuantity,
                    DailyAverageInvoiceCount = dailyAvgInvoices
                };
            })
             .ToList();

            return result;
        }
        #endregion

        #region DeliveryComplianceReport
        public async Task<byte[]> DeliveryComplianceReport(TargetSalseAndCollectionReportParam param)
        {
            var result = await Test(param);
            var reportName = "DeliveryComplianceReport.rdl";
            return Report(reportName, result);
        }
        private async Task<List<ActiveInactiveCustomerReportDto>> Test(TargetSalseAndCollectionReportParam param)
        {
            var result = new List<ActiveInactiveCustomerReportDto>();


            result.Add(new ActiveInactiveCustomerReportDto
            {
                Id = 1,
                CustomerName = "_",
                IsActive = true,
                InvoiceCount = 1,
                TotalSales = 1,
                TotalDebt = 1,
                RemainingDebt = 1,
                LastInvoiceDate = _iClockService.Now
            });

            return result;
        }
        #endregion

        #region Helper
        /// <summary>
        /// Opens the definition from WebRootPath/reports/&lt;name&gt;; FileMode.Open throws if the
        /// file is missing. The stream is disposed only after rendering. The type string, "PDF" by
        /// default, goes straight to Render.
        /// </summary>
        private byte[] Report(string reportName, object dataset,
            List<ReportParameter>? reportParams = null,
            string type = "PDF")
        {
            var report = new LocalReport();
            using (var fs = new FileStream(Path.Combine(_iWebHostEnvironment.WebRootPath, "reports", reportName), FileMode.Open))
            {
                report.LoadReportDefinition(fs);
                // The .rdl must declare a dataset named "DsReport" for the bound rows to reach it.
                report.DataSources.Add(new("DsReport", dataset));

                // Parameters are set only when a list is supplied, and an empty list adds none.
                if (reportParams != null)
                    report.SetParameters(reportParams);

                var result = report.Render(type);
                return result;
            }
        }




        #endregion
    }
}
