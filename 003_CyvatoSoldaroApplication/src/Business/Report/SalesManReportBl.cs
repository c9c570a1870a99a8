/*
 * Builds a sales person's dashboard figures for a set of employees, optional cities and a date
 * window: sales and collection against targets, open invoices, client activity, visits and new
 * customers. Each report method resolves the employees through Employees and defaults the window
 * to the current calendar month. It then queries repositories of the shared unit of work and wraps
 * an anonymous result in a success response. Target figures sum EmployeeTarget rows of one type
 * whose range covers the whole window. Period turns a filter into dates, and the chart and
 * MainVision methods build on the single reports by awaiting them one after another.
 */
using Application.IBusiness.Common;
using Cyvato.Soldaro.Application.IBusiness.Report;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Report
{
    public class SalesManReportBl : ISalesManReportBl
    {
        private readonly ICommonUOW _commonUOW;
        private readonly ICurrentUser _currentUser;
        /// <summary>
        /// Read only by Period and GetTargetAchievementChartAsync; the single reports take today
        /// from DateTime.Now instead.
        /// </summary>
        private readonly IClockService _iClockService;
        private readonly IWebHostEnvironment _iWebHostEnvironment;
        private readonly IGeneralResponseMessageService _responseMessageService;


        public SalesManReportBl(ICommonUOW commonUOW, ICurrentUser currentUser, IWebHostEnvironment iWebHostEnvironment,
            IClockService iClockService, IGeneralResponseMessageService responseMessageService)
        {
            _commonUOW = commonUOW;
            _currentUser = currentUser;
            _iWebHostEnvironment = iWebHostEnvironment;
            _iClockService = iClockService;
            _responseMessageService = responseMessageService;
        }

        /// <summary>
        /// An empty or null cityId means no city filter, and an empty or null employeeIds means the
        /// signed-in employee.
        /// </summary>
        public async Task<GeneralResponse> GetTargetSales(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null)
        {
            var employees = Employees(employeeIds);
            var anyCity = cityId == null || cityId.Count == 0;

            // Without dates the window is the current month, e.g. on 2024-05-17 it is 2024-05-01
            // to 2024-05-31; a given dateTo is kept as sent, even if it is before dateFrom.
            var now = DateTime.Now.Date;
            var firstDay = dateFrom?.Date ?? new DateTime(now.Year, now.Month, 1);
            var lastDay = dateTo?.Date ?? firstDay.AddMonths(1).AddDays(-1);

            // Sales are invoice totals net of discount, matched by the offer order's sales person
            // and the client's city, for invoices created within the window on both days
            // inclusive.
            var totalInvoice = await _commonUOW.InvoiceMasterRepo.GetAll(a => !a.IsDeleted && employees.Contains(a.OfferOrder.SalsePersonId) && (anyCity || cityId.Contains(a.Client.CityCode)) && a.CreationTime.Value.Date >= firstDay && a.CreationTime.Value.Date <= lastDay).SumAsync(a => a.Total - a.TotalDiscount);

            // Both counts are inclusive: a 31-day month gives 31, and on the 10th totalDaysNow is
            // 10.
            var totalDaysTarget = (lastDay - firstDay).Days + 1;
            var totalDaysNow = (now - firstDay).Days + 1;

            // A target counts only when its own range spans the whole window, so a target that
            // covers part of the window adds nothing.
            var target = await _commonUOW.EmployeeTargetRepo.GetAll(a => employees.Contains(a.EmployeeId) && a.TargetType == TargetType.Items
             && a.DateFrom <= firstDay && a.DateTo >= lastDay).SumAsync(a => a.Cost);

            // Goes negative once sales exceed the target.
            var debtAmount = target - totalInvoice;

            // The target pro-rated to today, e.g. 3100 over 31 days on day 10 gives 1000.
            var targetDateNow = (target / totalDaysTarget) * totalDaysNow;

            // The sales percentage is rounded to a whole number and set to 0 when there is no
            // target, so the division never runs on zero.
            var response = new { totalSalesAmount = Math.Round(totalInvoice, 2), targetDateNow = Math.Round(targetDateNow, 2), target = Math.Round(target, 2), debtAmount = Math.Round(debtAmount, 2) ,sales=target==0?0: Math.Round(totalInvoice/target*100,0) };

            return _responseMessageService.SuccessMessage(response);
        }

       public async Task<GeneralResponse> GetTargetCollection(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null)
        {
            var employees = Employees(employeeIds);
            var anyCity = cityId == null || cityId.Count == 0;

            var now = DateTime.Now.Date;
            var firstDay = dateFrom?.Date ?? new DateTime(now.Year, now.Month, 1);
            var lastDay = dateTo?.Date ?? firstDay.AddMonths(1).AddDays(-1);

            // Collections are matched through the creating user's EmployeeCode, not a sales
            // person, and are counted from firstDay through today rather than through lastDay.
            var totalInvoice = await _commonUOW.ClientCollectionRepo.GetAll(a => !a.IsDeleted && employees.Contains(a.Creator.EmployeeCode) && (anyCity || cityId.Contains(a.Client.CityCode)) 
            && a.CreationTime.Value.Date >= firstDay && a.CreationTime.Value.Date <= now ).SumAsync(a => a.Cost);

            var totalDaysTarget = (lastDay - firstDay).Days + 1;
            var totalDaysNow = (now - firstDay).Days + 1;

            var target = await _commonUOW.EmployeeTargetRepo.GetAll(a => employees.Contains(a.EmployeeId) 
            && a.TargetType == TargetType.Collection && a.DateFrom <= firstDay && a.DateTo >= lastDay)
                .SumAsync(a => a.Cost);

            var debtAmount = target - totalInvoice;

            // Pro-rated like GetTargetSales: the window's target spread evenly per day, times the
            // days elapsed so far.
            var targetDateNow = (target / totalDaysTarget) * totalDaysNow;

            // The cast gives both branches of the conditional the same decimal type as the rounded
            // ratio.
            var response = new {
                totalCollectionAmount = Math.Round(totalInvoice, 2),
                targetDateNow = Math.Round(targetDateNow, 2),
                Target = Math.Round(target, 2), debtAmount = Math.Round(debtAmount, 2),
                percent=target==0?(decimal)0: Math.Round((totalInvoice / target) * 100 , 0)
            };

            return _responseMessageService.SuccessMessage(response);
        }

        public async Task<GeneralResponse> InvoiceDue(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null)
        {
            var employees = Employees(employeeIds);
            var anyCity = cityId == null || cityId.Count == 0;
            var now = DateTime.Now.Date;
            var firstDay = dateFrom?.Date ?? new DateTime(now.Year, now.Month, 1);
            var lastDay = dateTo?.Date ?? firstDay.AddMonths(1).AddDays(-1);
            // Lists non-deleted invoices of the chosen sales people and cities whose Status is one
            // of the two listed values.
            var list = await _commonUOW.InvoiceMasterRepo.GetAll(a => employees.Contains(a.OfferOrder.SalsePersonId) && (anyCity || cityId.Contains(a.Client.CityCode)) && !a.IsDeleted && (a.Status ==0||(int)a.Status==2))
                .Select(a => new {a.Id, Name=a.Client.AgentName,a.ClientId, a.Net,a.DueDate , a.CreationTime, 
                Day=(a.DueDate.Value-a.CreationTime.Value).Days+1}).ToListAsync();
            // Besides the rows, the model gives their count and, under OverCreditLimitDays, the
            // sum of their Net.
            var model = new
            {
                Detail = list,
                All = list.Count,
                OverCreditLimitDays= list.Sum(a=>a.Net)
            };
          
            return _responseMessageService.SuccessMessage(model);


        }

       public async Task<GeneralResponse> StatusClient(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null)
        {
            var employees = Employees(employeeIds);
            var anyCity = cityId == null || cityId.Count == 0;
            var now = DateTime.Now.Date;
            var firstDay = dateFrom?.Date ?? new DateTime(now.Year, now.Month, 1);
            var lastDay = dateTo?.Date ?? firstDay.AddMonths(1).AddDays(-1); 

            // Activity is measured from three months before today, independent of firstDay.
            var threeMonthsAgo = now.AddMonths(-3);

  

            // The base count of company clients assigned to the chosen sales people; when it is
            // zero the method returns all-zero figures without running the other two queries.
            var all =await _commonUOW.AgentRepo.GetAll(a => !a.IsDeleted && a.ClientType == ClientType.Company && employees.Contains(a.SalesPersonId) && (anyCity || cityId.Contains(a.CityCode)) ).CountAsync();
            if (all == 0)
            {
                var result2 = new { New = 0, Active = 0, Inactive = 0, All = 0 };
                return _responseMessageService.SuccessMessage(result2);
            }
                   

            // New clients are company clients whose CreatedDate falls within the window.
            var clientNew = await _commonUOW.AgentRepo.GetAll(a => !a.IsDeleted && a.CreatedDate.Date >= firstDay && a.CreatedDate.Date <= lastDay && a.ClientType == ClientType.Company && employees.Contains(a.SalesPersonId) && (anyCity || cityId.Contains(a.CityCode))).CountAsync();

            // Only client ids come back from the database; a client with several invoices appears
            // once per invoice here.
            var q2 =await _commonUOW.InvoiceMasterRepo.GetAll(a => employees.Contains(a.OfferOrder.SalsePersonId) && (anyCity || cityId.Contains(a.Client.CityCode)) && a.CreationTime.Value.Date >= threeMonthsAgo 
            && a.CreationTime.Value.Date <= lastDay && !a.IsDeleted).Select(a => a.ClientId).ToListAsync();

            // Distinct runs in memory, so each client counts once toward Active.
            var q3 = q2.Distinct().ToList();

            var clientActive =  q3.Count();


            // Inactive is derived by subtraction rather than counted.
            var result = new { New = clientNew, Active = clientActive , Inactive =all- clientActive , All = all };


            return _responseMessageService.SuccessMessage(result);


        }

        public async Task<GeneralResponse> VisitCount(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null)
        {
            var employees = Employees(employeeIds);
            var anyCity = cityId == null || cityId.Count == 0;
            var now = DateTime.Now.Date;
            var firstDay = dateFrom?.Date ?? new DateTime(now.Year, now.Month, 1);
            var lastDay = dateTo?.Date ?? firstDay.AddMonths(1).AddDays(-1);

            var targetVisit = await _commonUOW.EmployeeTargetRepo.GetAll(a => employees.Contains(a.EmployeeId) && a.TargetType == TargetType.CustomerVisit
            && a.DateFrom <= firstDay && a.DateTo >= lastDay).SumAsync(a => a.Quantity);

            // visitsQ is not executed here; each CountAsync below sends its own query with the
            // extra status condition.
            var visitsQ = _commonUOW.RepresentativeVisitPlanDetailRepo.GetAll(a => a.Date >= firstDay && a.Date <= lastDay && !a.IsDeleted && employees.Contains(a.RepresentativeVisitPlanMaster.SalesPersonId) && (anyCity || cityId.Contains(a.Client.CityCode)));

            var schedule = await visitsQ.CountAsync(a => a.Status == VisitStatus.Schedule);


            var complete = await visitsQ.CountAsync(a => a.Status == VisitStatus.Complete);
            var overdue = await visitsQ.CountAsync(a => a.Status == VisitStatus.Delay);

            
            // The decimal cast avoids integer division, e.g. 7 completed of a target of 20 gives
            // 35.
            var percent = targetVisit==0?0: ((decimal)complete/targetVisit)*100;

            // target is the visits still to do and goes negative once completed visits pass the
            // target; targetAll is the full target.
            var response = new { Schedule = schedule, Complete = complete, Overdue = overdue  ,Percent=percent , target =targetVisit- complete ,targetAll=targetVisit};

            return _responseMessageService.SuccessMessage(response);

        }

        public async Task<GeneralResponse> GetNewCustomerTarget(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds = null, List<int> cityId = null)
        {
            var employees = Employees(employeeIds);
            var anyCity = cityId == null || cityId.Count == 0;
            var now = DateTime.Now.Date;
            var firstDay = dateFrom?.Date ?? new DateTime(now.Year, now.Month, 1);
            var lastDay = dateTo?.Date ?? firstDay.AddMonths(1).AddDays(-1);
            // Counts new company clients the same way as StatusClient's clientNew.
            var clientNew = await _commonUOW.AgentRepo.GetAll(a => !a.IsDeleted && a.CreatedDate.Date >= firstDay && a.CreatedDate.Date <= lastDay 
            && a.ClientType == ClientType.Company && employees.Contains(a.SalesPersonId) && (anyCity || cityId.Contains(a.CityCode)) ).CountAsync();

            var target = await _commonUOW.EmployeeTargetRepo.GetAll(a => employees.Contains(a.EmployeeId) 
            && a.TargetType == TargetType.CustomerOpen && a.DateFrom <= firstDay && a.DateTo >= lastDay).SumAsync(a => a.Quantity);

           var totalDaysTarget = (lastDay - firstDay).Days + 1;
            var totalDaysNow = (now - firstDay).Days + 1;
           // The opening target pro-rated to today and rounded to a whole number of customers.
           var targetCustomerToday= (int)Math.Round((target / totalDaysTarget) * totalDaysNow,0);
            var debt = target - clientNew;


            // The property names come from the variable names; sales is the rounded percentage
            // achieved, 0 when no target is set.
            var response = new
            {
                clientNew,
                targetCustomerToday,
                target,
                debt,
                sales = target == 0 ? 0 : Math.Round(clientNew / target * 100, 0)
            };

            return _responseMessageService.SuccessMessage(response);
        }

        /// <summary>
        /// The employees a report covers: those asked for, else the signed-in one.
        /// </summary>
        private List<int?> Employees(List<int> employeeIds)
            => employeeIds?.Count > 0 ? employeeIds.Select(id => (int?)id).ToList() : new List<int?> { _currentUser.EmployeeId };

        /// <summary>
        /// The dates a period covers: this month, a quarter of this year, or the given dates.
        /// </summary>
        private (DateTime? From, DateTime? To) Period(PeriodFilter periodFilter, DateTime? dateFrom, DateTime? dateTo)
        {
            // Any filter other than ThisMonth or Custom is read as a quarter counted from Q1: the
            // first quarter starts in January, the third in July, and a value giving a month
            // outside 1 to 12 makes the DateTime constructor throw.
            var now = _iClockService.Now.Date;
            if (periodFilter == PeriodFilter.ThisMonth)
                return (new DateTime(now.Year, now.Month, 1), new DateTime(now.Year, now.Month, 1).AddMonths(1).AddDays(-1));
            // Custom returns the dates as sent, nulls included, leaving the caller's month default
            // to apply.
            if (periodFilter == PeriodFilter.Custom)
                return (dateFrom, dateTo);
            var quarterStart = new DateTime(now.Year, ((int)periodFilter - (int)PeriodFilter.Q1) * 3 + 1, 1);
            return (quarterStart, quarterStart.AddMonths(3).AddDays(-1));
        }

        /// <summary>
        /// Only the period resolution differs from GetTargetSales; the report itself is unchanged.
        /// </summary>
        public Task<GeneralResponse> GetTargetSalesWithPeriodAsync(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds, List<int> cityId, PeriodFilter periodFilter)
        {
            var (from, to) = Period(periodFilter, dateFrom, dateTo);
            return GetTargetSales(from, to, employeeIds, cityId);
        }

        /// <summary>
        /// Sales and collection against their targets over the period, one point a month.
        /// </summary>
        public async Task<GeneralResponse> GetTargetAchievementChartAsync(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds, List<int> cityId, PeriodFilter periodFilter)
        {
            var (from, to) = Period(periodFilter, dateFrom, dateTo);
            // Null dates from a Custom filter fall back to the current month on the injected
            // clock.
            var first = from ?? new DateTime(_iClockService.Now.Year, _iClockService.Now.Month, 1);
            var last = to ?? first.AddMonths(1).AddDays(-1);
            var points = new List<object>();
            // Steps from the first of the starting month while that first day is on or before
            // last, so a window of 15 January to 10 March gives January, February and March.
            for (var month = new DateTime(first.Year, first.Month, 1); month <= last; month = month.AddMonths(1))
            {
                // Each point covers its full calendar month, not only the part inside the window.
                var monthEnd = month.AddMonths(1).AddDays(-1);
                points.Add(new
                {
                    month = month.ToString("yyyy-MM"),
                    sales = (await GetTargetSales(month, monthEnd, employeeIds, cityId)).Data,
                    collection = (await GetTargetCollection(month, monthEnd, employeeIds, cityId)).Data
                });
            }
            return _responseMessageService.SuccessMessage(points);
        }

        /// <summary>
        /// Every indicator of the sales person's dashboard at once.
        /// </summary>
        public async Task<GeneralResponse> MainVision(DateTime? dateFrom, DateTime? dateTo, List<int> employeeIds, List<int> cityId)
        {
            // Runs the six reports with the same arguments and awaits each in turn, so no two ever
            // run at once on the shared unit of work; each report applies its own date and filter
            // defaults.
            return _responseMessageService.SuccessMessage(new
            {
                sales = (await GetTargetSales(dateFrom, dateTo, employeeIds, cityId)).Data,
                collection = (await GetTargetCollection(dateFrom, dateTo, employeeIds, cityId)).Data,
                newCustomers = (await GetNewCustomerTarget(dateFrom, dateTo, employeeIds, cityId)).Data,
                clients = (await StatusClient(dateFrom, dateTo, employeeIds, cityId)).Data,
                invoiceDue = (await InvoiceDue(dateFrom, dateTo, employeeIds, cityId)).Data,
                visits = (await VisitCount(dateFrom, dateTo, employeeIds, cityId)).Data
            });
        }
    }
}
