/*
 * Builds order statistics for dashboard charts and a service picker list, as part of the order
 * business class. Each statistics method starts from the order repository and narrows it with
 * OrderFilter using the caller's date range. It then pairs the order counts with invoice totals
 * read directly from the database context, matched either by the order's finish date or by order
 * code. Results are wrapped by the response message service, except for GetChartData, which
 * returns its chart object directly. GetTotalOrderTableSummaryChart rewrites the filter's dates as
 * it walks day by day, so the object passed in ends up holding the last day's bounds.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Data;
using Hangfire;
using LinqKit;
using MediatR;
using Application.IBusiness.Common;
using Microsoft.EntityFrameworkCore;
using System.Data;
using AutoMapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using Cyvato.Soldaro.Core.Entities.Identity;
using Microsoft.Data.SqlClient;
using System.Linq;
using System.Transactions;
using Cyvato.Soldaro.Core.Entities.Invoice;
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {

        public GeneralResponse GetServicesByCategory(List<int> serviceCategoryCodes)
        {
            // A null or empty code list returns a localized 400 error; otherwise the method lists
            // non-store, active, undeleted services in those categories.
            if (serviceCategoryCodes == null || !serviceCategoryCodes.Any())
            {
                return _responseMessageService.ErrorMessage(_localizer["invalidInput"], 400);
            }

            // Build base query with filters
            var baseQuery = _commonUOW.ServiceRepo.GetAll(s =>
                serviceCategoryCodes.Contains(s.ServiceCategoryCode) &&
                s.IsStore == false &&
                s.IsActive == true &&
                s.IsDeleted == false);

            // Project the services directly in the query
            var servicesQuery = baseQuery
    .Select(s => new
    {
        Code = s.ServiceCode,
        Name = s.ServiceName,
        image = s.ImageUrl,
        price = s.Price,
        s.TimeCount,
        QuantityValue = s.TbOrderServices.Any() ? s.TbOrderServices.Sum(o => o.Quantity ?? 0) : 0,
        quantity = 1,
        IsSelected = false
    });

            // QuantityValue sums Quantity over all order lines of the service, counting null as 0,
            // while quantity 1 and IsSelected false are fixed starting values for every row; the
            // query runs here.
            var servicesResult = servicesQuery.ToList();
            return _responseMessageService.SuccessMessage(servicesResult);
        }



        public async Task<GeneralResponse> GetTotalOrderSummaryChart(OrderStatisticFilterParams filterParams)
        {
            var orderQueryable = _commonUOW.OrderRepo.GetAll();
            OrderFilter(ref orderQueryable, filterParams);
            var totalOrder = await orderQueryable.CountAsync();
            // The invoice total skips cancelled orders and compares only the date part of the
            // order's finish date with the range, separately from OrderFilter.
            var totalInvoiceAmount = _context.TbInvoices.Where(order => !order.OrderCodeNavigation.IsCancel && order.OrderCodeNavigation.FinishDate.Value.Date >= filterParams.DateFrom.Date && order.OrderCodeNavigation.FinishDate.Value.Date <= filterParams.DateTo.Date).Sum(a => a.Total);
            var teams = await _commonUOW.TeamRepo.GetAll(a => !a.IsDeleted && a.IsActive).CountAsync();
            var workTimes = await _commonUOW.WorkTimeRepo.GetAll(a => !a.IsDeleted && a.IsActive).CountAsync();
            // Whole days between the bounds, at least 1: bounds on the same day give 1, and a
            // range one week long gives 7.
            var diffDays = Math.Max(1, Math.Abs((filterParams.DateTo - filterParams.DateFrom).Days));
            // Zero orders yield 0 instead of dividing; for example, 1000 over 8 orders gives 125.
            var averageInvoiceAmount = totalOrder == 0 ? 0 : Math.Round((totalInvoiceAmount / totalOrder), 2);
            // The per-day average is divided again by the count of active, undeleted teams; for
            // example, 28 orders over 7 days with 2 teams gives 2.
            var averageDailOrderPerTeam = Math.Round((double)totalOrder / diffDays / teams, 2);
            var averageDailOrderPerWorkTime = Math.Round((double)totalOrder / diffDays / workTimes, 2);

            return _responseMessageService.SuccessMessage(new
            {
                averageDailOrderPerWorkTime,
                averageDailOrderPerTeam,
                averageInvoiceAmount,
                totalOrder,
                totalInvoiceAmount
            });
        }


        public async Task<GeneralResponse> GetTotalOrderTableSummaryChart(OrderStatisticFilterParams filterParams)
        {
            List<DailyOrderTable> DailyOrderTables = new List<DailyOrderTable>();

            var dateFrom = filterParams.DateFrom;
            var dateTo = filterParams.DateTo;

            // Steps one day at a time, inclusive of both ends. The loop compares full DateTime
            // values, so if DateTo's time of day is earlier than DateFrom's, the last calendar day
            // is left out.
            while (dateFrom <= dateTo)
            {
                var dailyOrderTable = new DailyOrderTable();
                dailyOrderTable.Day = dateFrom.ToString("yyyy-MM-dd");
                // Narrows the shared filter object to this day, from midnight to 23:59:59, so that
                // OrderFilter counts only this day's orders.
                filterParams.DateFrom = new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day, 0, 0, 0);
                filterParams.DateTo = new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day, 23, 59, 59);

                // Daily Orders
                var orderQueryable = _commonUOW.OrderRepo.GetAll();
                OrderFilter(ref orderQueryable, filterParams);
                var numberOfOrders = await orderQueryable.CountAsync();

                // Daily Invoices
                var invoiceQuery = _context.TbInvoices
                    .Where(order => order.OrderCodeNavigation.FinishDate.Value.Date >= filterParams.DateFrom.Date &&
                                    order.OrderCodeNavigation.FinishDate.Value.Date <= filterParams.DateTo.Date);
                // Sum and Count run as two separate queries, and unlike the summary method this
                // one does not exclude cancelled orders.
                dailyOrderTable.ValueInvoices = invoiceQuery.Sum(a => a.Total);
                dailyOrderTable.NumberOfInvoices = invoiceQuery.Count();

                dailyOrderTable.AverageNumberofOrders = Math.Round(dailyOrderTable.NumberOfInvoices
                                                           / 17, 2);
                dailyOrderTable.NumberOfOrders = numberOfOrders;
                dailyOrderTable.DailyTarget = 27696;
                // Below target this value is negative: invoices of 20000 give 20000 - 27696 =
                // -7696.
                dailyOrderTable.UnrealizedRevenue = dailyOrderTable.ValueInvoices - dailyOrderTable.DailyTarget;
                // Share of the target still missing: 13848 in invoices gives (27696 - 13848) /
                // 27696 * 100 = 50, and a day with no invoice value gives 0.
                dailyOrderTable.Percentage = dailyOrderTable.ValueInvoices == 0
                    ? 0
                    : ((dailyOrderTable.DailyTarget - dailyOrderTable.ValueInvoices) / dailyOrderTable.DailyTarget) * 100;
                dailyOrderTable.Percentage = Math.Round(dailyOrderTable.Percentage, 2);
                dateFrom = dateFrom.AddDays(1);
                DailyOrderTables.Add(dailyOrderTable);
            }

            return _responseMessageService.SuccessMessage(DailyOrderTables);


        }


        public DailyOrderChart GetChartData(OrderStatisticFilterParams filterParams)
        {
            var orderQueryable = _commonUOW.OrderRepo.GetAll();
            OrderFilter(ref orderQueryable, filterParams);

            // Only days with at least one matching order get a group; the series below are laid
            // out over every day of Days.
            var groupedQuery = orderQueryable
                .GroupBy(order => order.FinishDate!.Value.Date)
                .Select(group => new
                {
                    Date = group.Key,
                    TotalOrders = group.Count(),
                    OrderCodes = group.Select(order => order.OrderCode).ToList()
                })
                .ToList();

            // Runs in memory after the grouping, and each group issues three invoice queries on
            // its order codes. 488000 / 17 is integer division, giving 28705, which is subtracted
            // from the invoice sum.
            var resultDailyOrderInvoice = groupedQuery
                .Select(result => new DailyOrderInvoiceDto
                {
                    Date = result.Date,
                    TotalOrders = result.TotalOrders,
                    TotalInvoices = _context.TbInvoices
                        .Where(i => result.OrderCodes.Contains(i.OrderCode))
                        .Count(),
                    TotalInvoiceAmount = (decimal)_context.TbInvoices
                        .Where(i => result.OrderCodes.Contains(i.OrderCode))
                        .Sum(i => i.Total),
                    UnrealizedRevenue = _context.TbInvoices
                        .Where(i => result.OrderCodes.Contains(i.OrderCode))
                        .Sum(i => i.Total) - 488000 / 17
                })
                .ToList();


            // Each index i of days maps to DateFrom.Date plus i days, so the series line up with
            // Days only if GenerateDateList yields one entry per day starting at DateFrom.
            var days = GenerateDateList(filterParams.DateFrom, filterParams.DateTo);
            // A day without orders shows none, and its whole target as unrealized revenue.
            resultDailyOrderInvoice = days.Select((_, i) => filterParams.DateFrom.Date.AddDays(i))
                .Select(day => resultDailyOrderInvoice.FirstOrDefault(r => r.Date == day) ?? new DailyOrderInvoiceDto { Date = day, UnrealizedRevenue = 0 - 488000 / 17 })
                .ToList();
            // Every series holds one value per day, in the same order, under a localized label.
            var dailyOrderChart = new DailyOrderChart
            {
                DailyOrders = new { label = _localizer["DailyOrders"].Value, data = resultDailyOrderInvoice.Select(a => a.TotalOrders).ToList() },
                TotalInvoices = new { label = _localizer["TotalInvoices"].Value, data = resultDailyOrderInvoice.Select(a => a.TotalInvoices).ToList() },
                InvoiceAmount = new { label = _localizer["InvoiceAmount"].Value, data = resultDailyOrderInvoice.Select(a => a.TotalInvoiceAmount).ToList() },
                UnrealizedRevenue = new { label = _localizer["UnrealizedRevenue"].Value, data = resultDailyOrderInvoice.Select(a => a.UnrealizedRevenue).ToList() },
                Days = days
            };

            return dailyOrderChart;
        }
    }
}
