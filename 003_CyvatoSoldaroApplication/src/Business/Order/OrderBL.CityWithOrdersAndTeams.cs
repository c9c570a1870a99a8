using AutoMapper;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {
        /// <summary>
        /// دریافت تعدادی زیادی شهر و اورد ها برای ار سال به بخش عملیات برای مشاهده تیم های در حال فعالیت در آن روز
        /// </summary>

        public object GetCityWithOrdersAndTeams(DateTime VisitDate)
        {

            // Only rows that are active and not deleted are returned.
            var team = _context.TbTeams.Where(team => team.IsActive == true && team.IsDeleted == false)
                                       .Select(team => new
                                       {
                                           Id = team.TeamCode,
                                           Name = team.TeamName
                                       }).ToList();
            var city = _context.TbCities.Where(city => city.IsActive == true && city.IsDeleted == false)
                                      .Select(city => new
                                      {
                                          Id = city.CityCode,
                                          Name = city.CityName
                                      }).ToList();

            // Each row is one work time that at least one team has, so a shift listed for several
            // teams appears once. EF Core translates the nested queries; the inner ToList makes
            // TeamStatuses a materialized list per row.
            var TeamStatusList = _context.TbWorkTimes
                .Where(workTime => workTime.TbTeamWorkTimes.Any())
                .Select(workTime => new
                {
                    DisplayName = workTime.WorkTime,
                    TotalOrders = _context.TbOrders
                        .Where(order => order.VisitDate.Date == VisitDate.Date &&
                                        order.TbOrderTeams.Any(ot => ot.WorkTimeCode == workTime.WorkTimeCode)
                        )
                        .Sum(order => order.Total),
                    TeamStatuses = _context.TbOrders
                        .Where(order => order.VisitDate.Date == VisitDate.Date &&
                                        order.TbOrderTeams.Any(ot => ot.WorkTimeCode == workTime.WorkTimeCode)
                        )
                        .GroupBy(order => order.TeamStatus)
                        .Select(group => new
                        {
                            TeamStatus = group.Key,
                            Total = group.Sum(order => order.Total)
                        })
                        .ToList(),
                    IsFound = _context.TbOrders.Any(order =>
                        order.VisitDate.Date == VisitDate.Date &&
                        order.TbOrderTeams.Any(ot => ot.WorkTimeCode == workTime.WorkTimeCode))
                }).ToList();

            var response = new { team, city, TeamStatusList };

            return response;


        }


    }
}
