/*
 * Builds a daily grid of order totals for a date range, with one row per active work-time slot and
 * one column per city and team pair. It first reads active cities and slots, then takes the column
 * set from order-team rows in the range and the cell values from the non-cancelled ones, loading
 * both into memory. Each cell sums the matching orders' service prices plus 15 percent, and row
 * totals, per-column totals and a grand total are added after. Cell position links rows to
 * columns, so every row must be filled in the same city and team order as the column set.
 */
using AutoMapper;
using AutoMapper.Execution;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Order;
using Hangfire;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {
        #region daily
        public async Task<GeneralResponse> GetDailyTeamTime(OrderFilterParams filterParams)
        {
            // Only cities with this flag pair count, and their codes feed the Contains filters of
            // both order-team queries below.
            var citiesId = await _commonUOW.CityRepo.GetAll(a => a.IsActive && !a.IsDeleted).Select(a => a.CityCode).OrderBy(a => a).ToListAsync();

            var work = await _commonUOW.WorkTimeRepo.GetAll(a => a.IsActive && !a.IsDeleted)
                .Select(a => new { a.WorkTimeCode, a.WorkTime })
                .ToListAsync();

            // Cancelled orders are not excluded here, so a team whose only orders in the range are
            // cancelled still gets a column, filled with notFound cells.
            var cities = _commonUOW.OrderTeamRepo.GetAll(a => citiesId.Contains(a.OrderCodeNavigation.CityCode)
                 && a.OrderCodeNavigation.VisitDate >= filterParams.DateFrom
                 && a.OrderCodeNavigation.VisitDate <= filterParams.DateTo
                 , a => a.OrderCodeNavigation
                 , a => a.OrderCodeNavigation.CityCodeNavigation
                 , f => f.TeamCodeNavigation
                 );

            // Distinct is applied to the city and team pair before grouping, and the list is
            // ordered by city code with teams ordered by team code inside each city, which fixes
            // the column order used everywhere below.
            var group = cities

                .Select(a => new { a.OrderCodeNavigation.CityCode, a.OrderCodeNavigation.CityCodeNavigation.CityName, a.TeamCode, a.TeamCodeNavigation.TeamName })
                .Distinct().OrderBy(x => x.CityCode).ToList()
                .GroupBy(a => a.CityCode).Select(a => new { CityCode = a.Key, CityName = a.First().CityName, Teams = a.OrderBy(c => c.TeamCode).ToList() });





            var orders = _commonUOW.OrderTeamRepo.GetAll(a => citiesId.Contains(a.OrderCodeNavigation.CityCode)
                 && a.OrderCodeNavigation.VisitDate >= filterParams.DateFrom
                 && a.OrderCodeNavigation.VisitDate <= filterParams.DateTo
                 && a.OrderCodeNavigation.IsCancel==false
                 , a => a.OrderCodeNavigation
                 , a => a.OrderCodeNavigation.TbOrderServices
                 , f => f.TeamCodeNavigation
                , t => t.WorkTimeCodeNavigation);





            // Total adds 15 percent to each service price before summing, so services priced 100
            // and 40 give 115 plus 46, which is 161.
            var __orders = orders.Select(a => new OrderTeamDialyDto
            {
                TimeCode = a.WorkTimeCode,
                TimeName = a.WorkTimeCodeNavigation.WorkTime,
                CityCode = a.OrderCodeNavigation.CityCode,
                OrderCode = a.OrderCode,
                TeamCode = a.TeamCode,
                TeamName = a.TeamCodeNavigation.TeamName,
                Total = a.OrderCodeNavigation.TbOrderServices.Sum(a => a.Price + a.Price * (decimal)0.15),
                TeamStatus = a.OrderCodeNavigation.TeamStatus,
                TeamStatusName = a.OrderCodeNavigation.TeamStatus.ToString()
            })
                  .ToList();
            // Rows are built in ascending slot code order, and that order is kept in the times
            // list of the response.
            work = work.OrderBy(a => a.WorkTimeCode).ToList();
            var _orderTimes = new List<OrderTeamTimeDto>();



            foreach (var time in work)
            {
                var _orderTime = new OrderTeamTimeDto();
                _orderTime.TimeCode = time.WorkTimeCode; _orderTime.TimeName = time.WorkTime;
                _orderTime.OrderTeamTimeDailys = new List<OrderTeamTimeDailyDto>();

                foreach (var city in group)
                {




                    foreach (var team in city.Teams)
                    {
                        // All matching orders are summed for each slot, city and team. The status
                        // shown is taken from the first matching order.
                        var matches = __orders.Where(a => a.TimeCode == time.WorkTimeCode && a.CityCode == city.CityCode && a.TeamCode == team.TeamCode).ToList();
                        var v = matches.FirstOrDefault();

                        var orderTimeDaily = new OrderTeamTimeDailyDto();
                     
                        // A pair with no orders still gets a cell, so every row keeps exactly one
                        // entry per column.
                        if (v is not null)
                        {
                            // Rounding to two decimals happens after summing and uses decimal's
                            // default midpoint rule, so a sum of 15.125 becomes 15.12.
                            orderTimeDaily.Total = Math.Round( matches.Sum(a => a.Total),2);
                            orderTimeDaily.TeamCode = v.TeamCode;
                            orderTimeDaily.TeamName = v.TeamName;
                            orderTimeDaily.TimeCode = time.WorkTimeCode;
                            orderTimeDaily.TimeName = time.WorkTime;
                            orderTimeDaily.TeamStatus = v.TeamStatus;
                            orderTimeDaily.TeamStatusName = v.TeamStatusName;
                            orderTimeDaily.IsFound = true;



                            _orderTime.OrderTeamTimeDailys.Add(orderTimeDaily);
                        }
                        else
                        {
                            // No Total is set here, so the cell keeps the DTO's default Total,
                            // which the row and column sums then include.
                            orderTimeDaily.IsFound = false;
                            orderTimeDaily.Title = "notFound";
                           
                            _orderTime.OrderTeamTimeDailys.Add(orderTimeDaily);
                        }

                    }


                }
                _orderTime.Total = _orderTime.OrderTeamTimeDailys.Sum(a => a.Total);
                _orderTimes.Add(_orderTime);
            }

            // This deferred query orders rows by total ascending rather than by slot code, so
            // timesName and totalsCityTeams list slots from lowest to highest total.
            var timeTotals = _orderTimes.OrderBy(a => a.Total).Select(a => new { time = a.TimeName, total = a.Total });
            var timeTotalCityTeams = new List<decimal>();
            var all = _orderTimes.SelectMany(o => o.OrderTeamTimeDailys).ToList();
            var column = 0;
            foreach (var city in group)
            {
          
               

                foreach (var team in city.Teams)
                {
                   
                        // This sums the cells of this city and team column across all slots, since
                        // every row holds one entry per city and team in the same order.
                        var columnIndex = column++;
                        var totalCityA = _orderTimes.Sum(o => o.OrderTeamTimeDailys[columnIndex].Total);
                        timeTotalCityTeams.Add(totalCityA);
                    

                   
                }


            }
            // The grand total is appended last, so this list holds one value per column plus one.
            timeTotalCityTeams.Add(timeTotalCityTeams.Sum(a => a));

            // times follows slot code order while the two lists derived from timeTotals follow the
            // ascending total order.
            var response = _responseMessageService.SuccessMessage(new
            {
                group = group,


                times = _orderTimes,
                timeTotalCityTeams = timeTotalCityTeams,
                totalsTimes = timeTotals,
                timesName = timeTotals.Select(a => a.time).ToList(),
                totalsCityTeams = timeTotals.Select(a => a.total).ToList()

            }, "");

            return response;
        }
        #endregion
    }
}
