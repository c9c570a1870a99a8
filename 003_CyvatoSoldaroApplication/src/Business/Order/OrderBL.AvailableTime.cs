/*
 * Builds the booking grid for one city and one date: one row per active work time, one cell per
 * team that serves any of the requested service categories. Work times, teams (with their weekly
 * days off) and the day's open orders are loaded first. Service lines for those orders are then
 * fetched in a single query. Each cell is filled by in-memory lookups: a team's day off makes it a
 * holiday cell; a matching order makes it booked and adds a price label; otherwise it is open. The
 * teams and rows are returned together in a success response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Transactions;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Core;
using Cyvato.Soldaro.Core.Common.Exceptions;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Cyvato.Soldaro.Core.Entities.Hr;
using Microsoft.Reporting.NETCore;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {
        public async Task<GeneralResponse> GetAvailableTime(AvailableTimeParam availableTimeParam)
        {
            var times = new List<TimesDto>();

            // Their SortBy order sets the order of the grid's rows.
            var timesOfDay =  await _commonUOW.WorkTimeRepo.GetAll(a => a.IsActive && !a.IsDeleted).AsNoTracking().OrderBy(a => a.SortBy)
                 .Select(a => new { a.WorkTimeCode, a.WorkTime}).ToListAsync();

            // A team qualifies if it is in the city, active, not deleted, and linked to at least
            // one requested category. Ordering by TeamCode gives every row the same column order.
            var teamsOfCity = await _commonUOW.TeamRepo.GetAll(a => a.CityCode == availableTimeParam.CityId
                                                                && a.IsActive && !a.IsDeleted
                                                                && a.TbTeamServiceCategories.Any(a =>
                                                                    availableTimeParam.ServiceCategoryId.Contains(
                                                                    a.ServiceCategoryCode)), a => a.TeamDayOff)
                                                                    .AsNoTracking()
                                                                    .OrderBy(a => a.TeamCode)
                                                                    .Select(a => new { a.TeamCode, a.TeamName , days = a.TeamDayOff.Select(a => a.WeekDay) }).ToListAsync();

            // Only orders whose visit falls on the requested calendar day, whatever its time of
            // day. Cancelled and finished orders never block a cell.
            var orders = await _commonUOW.OrderTeamRepo.GetAll(a => !a.OrderCodeNavigation.IsCancel && !a.OrderCodeNavigation.IsFinish
                                                  && a.OrderCodeNavigation.CityCode == availableTimeParam.CityId
                                                  && a.OrderCodeNavigation.VisitDate.Date == availableTimeParam.Date.Date
                                                  ).AsNoTracking().OrderBy(a => a.TeamCode).Select(g => new OrderTeam
                                                  {
                                                      TeamId = g.TeamCode,
                                                      OrderId = g.OrderCode,
                                                      IsFree = g.OrderCodeNavigation.IsFree,
                                                      TimeId = g.WorkTimeCode 
                                                  }).ToListAsync();

            // Stays empty when there are no orders, so the price branch below is never taken.
            var services = new List<ServicesDto>();
            if (orders.Any())
            {

                // Loads the service lines of every order for the day in one query; each cell then
                // filters this list in memory.
                services = await _commonUOW.OrderServiceRepo.GetAll(a => orders.Select(a => a.OrderId).Contains(a.OrderCode), a => a.OrderCodeNavigation, s=> s.OrderCodeNavigation.TbOrderTeams).Select(a => new ServicesDto
                {
                    OrderId = a.OrderCode,
                    ServiceName = a.ServiceCodeNavigation.ServiceName,
                    DiscountAmount = a.OrderCodeNavigation.DiscountAmount,
                    DiscountType = a.OrderCodeNavigation.DiscountType,
                    DiscountTypeAdd = a.OrderCodeNavigation.DiscountTypeAdd,
                    DiscountAmountAdd = a.OrderCodeNavigation.DiscountAmountAdd,
                    CountTime = a.OrderCodeNavigation.TbOrderTeams.Count,
                    Price = a.Price
                }).ToListAsync();
            }
            // Shared by rows and cells and bumped for each of them, so numbers never repeat across
            // the grid. With two teams, the first row gets 1 and its cells 2 and 3; the second row
            // gets 4, and its cells 5 and 6.
            var i = 0;
            

            var day = availableTimeParam.Date.DayOfWeek;
            foreach (var time in timesOfDay)
            {
                i++;
                var timeDto = new TimesDto();
                timeDto.Id = i;
                timeDto.DiaplayName = time.WorkTime;
                var avaTime = new List<AvailableTimeDto>();
                foreach (var team in teamsOfCity)
                {
                    i++;
                    var availableT = new AvailableTimeDto();
                    // The stored WeekDay is cast to DayOfWeek, so it must use the same numbering,
                    // where Sunday is 0.
                    if (!team.days.Any( a=> (DayOfWeek)a == day))
                    {
                        // A cell matches on team and work time together. If several orders match,
                        // only the first one is shown.
                        var item = orders.Where(a => a.TeamId == team.TeamCode && a.TimeId == time.WorkTimeCode)?.FirstOrDefault();
                        var isFree = false;
                        int? order = null;
                        if(item != null)
                        {
                            isFree = item.IsFree;
                            order = item.OrderId;
                        }

                        // A booked order with no service lines gets no label but is still marked
                        // unavailable.
                        if (order.HasValue && services.Any(a => a.OrderId == order))
                        {
                            var orderlst = services.Where(a => a.OrderId == order).ToList();
                            decimal price = orderlst.Sum(a => a.Price);
                            // Adds 15% to the summed prices. Both discounts are then worked out
                            // from this increased amount, not from the raw sum.
                            price += price * 0.15m;
                            price = price - DiscountExtensions.GetDiscountValue(price, orderlst.First().DiscountType, orderlst.First().DiscountAmount)
                                          - DiscountExtensions.GetDiscountValue(price, orderlst.First().DiscountTypeAdd, orderlst.First().DiscountAmountAdd);
                            // The result is split evenly across the order's team rows. For
                            // example, 100 + 50 = 150, plus 15% gives 172.5; with both discounts
                            // at 0 and two team rows, each cell shows 86.25.
                            price = Math.Round(price / orderlst.First().CountTime, 2);
                            // A free order shows a fixed label instead of the price.
                            var priceTe = isFree ? "(مجانى)" : " (" +price.ToString() +")";
                            
                            // Shows the first service name. When the order has more than one
                            // service, the total count is appended; three services give
                            // "Name..(+3)".
                            var serviceName = orderlst != null ? orderlst.First().ServiceName + (orderlst.Count > 1 ? $"..(+{orderlst.Count})" : "") : ""; 
                            availableT.ServiceName = serviceName  + "=" + priceTe;
                        }
                        availableT.Id = i;
                        availableT.DiaplayName = time.WorkTime;
                        availableT.IsCheckBox = true;
                        availableT.TimeId = time.WorkTimeCode;
                        availableT.TeamName = team.TeamName;
                        availableT.TeamId = team.TeamCode;
                        availableT.OrderId = order;
                        availableT.IsFree = isFree;
                        // A cell is available only when no order occupies it.
                        availableT.IsAvaliable = !order.HasValue;
                    }
                    else
                    {
                        // Holiday cells carry a localized label and cannot be selected. They get
                        // no team, time or grid number.
                        availableT.DiaplayName = _localizer["holiday"].Value;
                        availableT.ServiceName = _localizer["holiday"].Value;
                        availableT.IsCheckBox = false;
                        availableT.IsHoliday = true;
                    }
                    avaTime.Add(availableT);
                }
                timeDto.AvailableTimes = avaTime;
                times.Add(timeDto);
            }
            
            // The teams list goes back with the rows, so each row's cells line up with it by
            // position. The message text is the number of rows.
            GeneralResponse response = _responseMessageService.SuccessMessage(new { teamsOfCity,
                times }, times.Count.ToString(), (int)System.Net.HttpStatusCode.OK);
            return response;
        }
    }
}
