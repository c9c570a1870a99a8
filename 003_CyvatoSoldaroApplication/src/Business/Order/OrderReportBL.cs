/*
 * Builds lookup lists and a daily revenue grid for field teams. The grid method loads active
 * cities, teams with their weekly days off, work time slots, non-cancelled invoices and order-team
 * rows for a date range, all through the shared unit of work. It then works out every team's
 * takings per time slot in memory. Each cell splits an order's value equally among the teams on
 * that order, using the invoice net once the order is finished and a taxed, discounted service
 * total otherwise. Cells are summed per slot, per team and per city, and the result goes back
 * through the response message service as one anonymous object.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Text.Json;
using Microsoft.Extensions.Configuration;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Integration.Interfaces;
using Application.IBusiness.Common;

namespace Cyvato.Soldaro.Application.Business.Order;

public class OrderReportBL : IOrderReportBL
{
    private readonly IRolePermission _iRolePermission;
    private readonly ICommonUOW _commonUOW;
    private readonly IMapper _mapper;
    private readonly IGeneralResponseMessageService _responseMessageService;
    private readonly IStringLocalizerCustom _localizer;
    private readonly ICurrentUser _currentUser;
    private readonly IClockService _clockService;
    private readonly IConfiguration _configuration;
    private readonly IImageManager _image;
    private readonly AppDbContext _context;
    private readonly IWhatsAppService _whatsApp;

    public OrderReportBL(IRolePermission IRolePermission, ICommonUOW commonUOW, IMapper mapper, IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer,
                         ICurrentUser currentUser, IClockService clockService, IConfiguration configuration, IImageManager image, AppDbContext context,
                         IWhatsAppService whatsApp)
    {
        _iRolePermission = IRolePermission;
        _commonUOW = commonUOW;
        _mapper = mapper;
        _responseMessageService = responseMessageService;
        _localizer = localizer;
        _currentUser = currentUser;
        _clockService = clockService;
        _configuration = configuration;
        _image = image;
        _context = context;
        _whatsApp = whatsApp;
    }

    /// <summary>
    /// Returns active, non-deleted cities and teams as id/name pairs; the ids are the codes the
    /// grid method compares against CityId and TeamId.
    /// </summary>
    public async Task<GeneralResponse> DailyLookups()
    {
        var cities = await _commonUOW.CityRepo.GetAll(a => a.IsActive && !a.IsDeleted).Select(a => new { id = a.CityCode, name = a.CityName }).ToListAsync();
        var teams = await _commonUOW.TeamRepo.GetAll(a => a.IsActive && !a.IsDeleted).Select(a => new { id = a.TeamCode, name = a.TeamName }).ToListAsync();
        return _responseMessageService.SuccessMessage(new { cities, teams });
    }

    /// <summary>
    /// Both filter ids are optional: when CityId or TeamId has no value, every active city or team
    /// is included. The date range is inclusive at both ends by calendar date.
    /// </summary>
    public async Task<GeneralResponse> GetCityWithOrdersAndTeamsInvoiceAsync(OrderFilterParams filterParams)
    {
        var citiesId = await _commonUOW.CityRepo.GetAll(a => a.IsActive && !a.IsDeleted)
            .Where(a => !filterParams.CityId.HasValue || a.CityCode == filterParams.CityId)
            .Select(a => a.CityCode).OrderBy(a => a)
            .ToListAsync();

        var worktime = await _commonUOW.WorkTimeRepo.GetAll(a => a.IsActive && !a.IsDeleted).Select(a => new { a.WorkTimeCode, a.WorkTime, a.SortBy }).ToListAsync();

        // Teams are fetched in one query, then each team's days off are loaded by a separate query
        // while the list is projected, so a city with 10 teams costs 10 extra queries. Grouping
        // yields one CityDaily only for cities that have at least one matching team, so a city in
        // citiesId with no active team is absent from the grid.
        var groupedWithTeams = _commonUOW.TeamRepo.GetAll(a => citiesId.Contains(a.CityCode) && a.IsActive && !a.IsDeleted).Where(a => !filterParams.TeamId.HasValue || a.TeamCode == filterParams.TeamId)
            .Select(a => new
            {
                CityCode = a.CityCode,
                CityName = a.CityCodeNavigation.CityName,
                TeamCode = a.TeamCode,
                TeamName = a.TeamName,
            }).Distinct().OrderBy(a => a.CityCode).ToList().Select(team => new TeamDaily()
            {
                CityCode = team.CityCode,
                CityName = team.CityName,
                TeamCode = team.TeamCode,
                TeamName = team.TeamName,
                DaysOff = _commonUOW.TeamDayOffRepo.GetAll(d => d.TeamId == team.TeamCode).Select(a => a.WeekDay).ToList()
            }).ToList().GroupBy(a => a.CityCode)
            .Select(a => new CityDaily { total = new(), cityCode = a.Key, cityName = a.First().CityName, Teams = a.OrderBy(t => t.TeamCode).ToList() }).ToList();

        // This filter compares only the .Date parts of VisitDate, like the order-team query below,
        // so both lists cover the same days.
        var invoicesDialy = _commonUOW.InvoiceRepo.GetAll(a => citiesId.Contains(a.OrderCodeNavigation.CityCode) &&
                                                         a.OrderCodeNavigation.VisitDate.Date >= filterParams.DateFrom.Date &&
                                                         a.OrderCodeNavigation.VisitDate.Date <= filterParams.DateTo.Date &&
                                                         !a.OrderCodeNavigation.IsCancel && !a.IsCancel).Select(a => new OrderTeamInvoiceDialyDto
                                                         {
                                                             OrderCode = a.OrderCode,
                                                             Net = a.Net,
                                                             Total = a.Total,
                                                             Tax = a.Tax
                                                         }).ToList();


        // One row per team assigned to an order, so an order served by two teams appears twice.
        // Each row carries the order's full service price sum and the codes of all its teams, and
        // the split between teams happens later.
        var timesServices = _commonUOW.OrderTeamRepo.GetAll(a => citiesId.Contains(a.OrderCodeNavigation.CityCode) &&
                                                                              a.OrderCodeNavigation.VisitDate.Date >= filterParams.DateFrom.Date &&
                                                                              a.OrderCodeNavigation.VisitDate.Date <= filterParams.DateTo.Date &&
                                                                           !a.OrderCodeNavigation.IsCancel, a => a.OrderCodeNavigation, s => s.OrderCodeNavigation.TbOrderServices,
                                                                           f => f.TeamCodeNavigation, t => t.WorkTimeCodeNavigation).Select(a => new OrderTimes()
                                                                           {
                                                                               TimeCode = a.WorkTimeCode,
                                                                               TimeName = a.WorkTimeCodeNavigation.WorkTime,
                                                                               CityCode = a.OrderCodeNavigation.CityCode,
                                                                               OrderCode = a.OrderCode,
                                                                               AllServiceCount = a.OrderCodeNavigation.TbOrderTeams.Count(),
                                                                               TeamCodes = a.OrderCodeNavigation.TbOrderTeams.Select(a => a.TeamCode),
                                                                               TeamCode = a.TeamCode,
                                                                               TeamName = a.TeamCodeNavigation.TeamName,
                                                                               Total = a.OrderCodeNavigation.TbOrderServices.Sum(s => s.Price),
                                                                               TeamStatus = a.OrderCodeNavigation.TeamStatus,
                                                                               TeamStatusName = a.OrderCodeNavigation.TeamStatus.ToString(),
                                                                               IsFinished = a.OrderCodeNavigation.IsFinish,
                                                                               DiscountAmount = a.OrderCodeNavigation.DiscountAmount,
                                                                               DiscountAmountAdd = a.OrderCodeNavigation.DiscountAmountAdd,
                                                                               DiscountType = a.OrderCodeNavigation.DiscountType,
                                                                               DiscountTypeAdd = a.OrderCodeNavigation.DiscountTypeAdd,
                                                                           }).ToList();

        foreach (var timesService in timesServices)
        {
            // Adds 15% tax to the summed prices, so 100 becomes 115.
            timesService.Total = timesService.Total + (timesService.Total * 0.15m); // tax 15%
            // Both discounts are computed from the same taxed total, because the whole right side
            // is evaluated before the assignment. They are not applied one after the other.
            timesService.Total = timesService.Total - timesService.Total.GetDiscountValue(timesService.DiscountType, timesService.DiscountAmount) - timesService.Total.GetDiscountValue(timesService.DiscountTypeAdd, timesService.DiscountAmountAdd);
            timesService.Total = Math.Round(timesService.Total, 2);
        }


        // Slots are ordered by SortBy, which fixes the order of the teams list returned to the
        // caller.
        var times = worktime.OrderBy(a => a.SortBy).ToList();
        // Holidays are decided only from the weekday of DateFrom, even for a multi-day range. The
        // cast maps by number, so WeekDay must use the same numbering as DayOfWeek, where Sunday
        // is 0.
        var day = (WeekDay)filterParams.DateFrom.Date.DayOfWeek;
        List<OrderTeamTimeDto> teams = [];

        // Builds one row per work time, each with one cell per team in city then team order. Every
        // row therefore has the same cell count, and positions line up across slots.
        foreach (var time in times)
        {
            OrderTeamTimeDto orderTeamTimeDto = new()
            {
                TimeCode = time.WorkTimeCode,
                TimeName = time.WorkTime,
                OrderTeamTimeDailys = []
            };

            foreach (var city in groupedWithTeams)
            {
                foreach (var team in city.Teams)
                {
                    OrderTeamTimeDailyDto orderTeamTimeDailyDto = new();
                    orderTeamTimeDailyDto.CityCode = city.cityCode;

                    // Holiday cells get no team code or total, so they are not picked up by the
                    // per-team sums below.
                    if (team.DaysOff.Any(d => d == day))
                    {
                        orderTeamTimeDailyDto.IsHoliday = true;
                        orderTeamTimeDailyDto.Title = "TeamHoliday";


                        orderTeamTimeDto.OrderTeamTimeDailys.Add(orderTeamTimeDailyDto);
                    }
                    else
                    {
                        // All order-team rows for this team, slot and city across the whole date
                        // range.
                        var workTimeService = timesServices.Where(a => a.TimeCode == time.WorkTimeCode && a.TeamCode == team.TeamCode && a.CityCode == city.cityCode).ToList();

                        if (workTimeService.Any())
                        {
                            // Finished orders are valued from their invoices and unfinished ones
                            // from the computed total. A finished order with no matching
                            // non-cancelled invoice adds nothing.
                            List<int> ids = workTimeService.Where(a => a.IsFinished).Select(a => a.OrderCode).ToList();

                            var isNotFinishedTimes = workTimeService.Where(a => !a.IsFinished).ToList();

                            var invoiceMatch = invoicesDialy.Where(a => ids.Contains(a.OrderCode)).ToList();
                            decimal total = default;
                            decimal totalInvoice = default;
                            foreach (var timesService in isNotFinishedTimes)
                            {
                                // Each unfinished order's total is shared equally among its teams:
                                // 230 over two teams adds 115 here.
                                totalInvoice += timesService.Total / timesService.TeamCodes.ToList().Count; // den nicht ausgeführten Aufträge
                            }

                            foreach (var invoice in invoiceMatch)
                            {
                                // First always finds a row, because the invoice's order code was
                                // taken from workTimeService. An invoice net of 300 on an order
                                // with three teams adds 100, and every matching invoice of the
                                // same order adds its own share.
                                var teamCodes = workTimeService.Where(a => a.OrderCode == invoice.OrderCode).First().TeamCodes.ToList();
                                total += invoice.Net / teamCodes.Count; // die ausgeführten Aufträge
                            }
                            total = Math.Round(total + totalInvoice, 2);
                            // A combined amount of 5 or less, such as 4.99, is reported as zero
                            // and flagged IsReOrder.
                            if (total <= 5)
                            {
                                total = default;
                                orderTeamTimeDailyDto.IsReOrder = true;
                            }
                            orderTeamTimeDailyDto.Total = total <= 5 ? 0 : total;
                            // Team details come from this team's first matching row. A finished
                            // first row has its status replaced by requestFinished, while the
                            // status name still comes from the order's stored status.
                            orderTeamTimeDailyDto.TeamCode = workTimeService.First().TeamCode;
                            orderTeamTimeDailyDto.TeamName = workTimeService.First().TeamName;
                            orderTeamTimeDailyDto.TimeCode = time.WorkTimeCode;
                            orderTeamTimeDailyDto.TimeName = time.WorkTime;
                            orderTeamTimeDailyDto.TeamStatus = workTimeService.First().IsFinished ? TeamStatus.requestFinished : workTimeService.First().TeamStatus;
                            orderTeamTimeDailyDto.TeamStatusName = workTimeService.First().TeamStatusName;
                            // Lists every matched order code, comma-separated, for example 12,15.
                            orderTeamTimeDailyDto.OrderCode = string.Join(',', workTimeService.Select(a => a.OrderCode));
                            orderTeamTimeDailyDto.IsFound = true;
                            orderTeamTimeDto.OrderTeamTimeDailys.Add(orderTeamTimeDailyDto);

                        }
                        else
                        {
                            // An empty slot is marked available, and these cells are counted per
                            // city as totalNoOreder below.
                            orderTeamTimeDailyDto.IsFound = false;
                            orderTeamTimeDailyDto.IsAvaliable = true;
                            orderTeamTimeDailyDto.Title = "notFound";
                            orderTeamTimeDto.OrderTeamTimeDailys.Add(orderTeamTimeDailyDto);
                        }
                    }
                }
            }
            // Slot total across all cities and teams; only cells that found orders were given a
            // Total.
            orderTeamTimeDto.Total = orderTeamTimeDto.OrderTeamTimeDailys.Sum(a => a.Total);
            teams.Add(orderTeamTimeDto);
        }

        // Footer entries are ordered by slot total ascending, not by SortBy. times and totalTimes
        // are read from this same sequence, so their positions match.
        var footers = teams.OrderBy(a => a.Total).Select(a => new { time = a.TimeName, total = a.Total });

        var totalTeams = new List<decimal>();
        List<OrderTeamTimeDailyDto> teamsDaily = teams.SelectMany(o => o.OrderTeamTimeDailys).ToList();

        // Each team's sum covers all slots and is rounded to a whole number with Math.Round's
        // default banker's rounding, so 12.5 becomes 12 and 13.5 becomes 14. The city total adds
        // these rounded sums.
        foreach (var city in groupedWithTeams)
        {
            decimal totalTeam = default;
            foreach (var team in city.Teams)
            {
                var teamSum = teamsDaily.Where(a => a.TeamCode == team.TeamCode).Sum(a => a.Total);
                teamSum = Math.Round(teamSum);
                totalTeam += teamSum;
                totalTeams.Add(teamSum);
            }
            // Counts empty, available cells for the city across all slots; holiday cells are not
            // counted.
            city.totalNoOreder = teamsDaily
             .Where(a => a.CityCode == city.cityCode && a.IsAvaliable).Count();
            city.total = totalTeam;
        }
        // totalTeams lists the team sums in the same city and team order as the cities output, and
        // this last entry is their grand total.
        totalTeams.Add(totalTeams.Sum(a => a));

        return _responseMessageService.SuccessMessage(new { cities = groupedWithTeams, teams = teams, totalTeams, footers = footers, times = footers.Select(a => a.time).ToList(), totalTimes = footers.Select(a => a.total).ToList() });
    }
}
