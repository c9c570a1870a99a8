/*
 * Builds the data an order edit screen needs and the lookup lists for its drop-downs. GetById
 * projects one order with its teams, services, payments and locations into an edit DTO, then fills
 * derived fields: service categories, per-unit prices, service time counts and the agent's saved
 * locations. Reading an order can also write to the database: any order location without an agent
 * location gets a new one, which is saved and linked back. GetOrderDropDownData returns active,
 * non-deleted teams and cities as code/name pairs.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Response;
using System;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Microsoft.EntityFrameworkCore;
using LinqKit;
using Cyvato.Soldaro.Core.Entities.Order;
using Microsoft.AspNetCore.Hosting;



using Cyvato.Soldaro.Core.Entities.Lookup;
using Microsoft.Extensions.DependencyInjection;
using Cyvato.Soldaro.Core.Common.Helper;
using System.Linq.Expressions;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Entities.Identity;
using Cyvato.Soldaro.Application.Dtos.Hr;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {

        public async Task<GeneralResponse> GetById(int id)
        {
            // The entity is not tracked, so changes made to the DTO below are never saved back
            // through it.
            var order = await _mapper.ProjectTo<OrderEditDto>(_commonUOW.OrderRepo
                .GetAll(a => a.OrderCode == id , a => a.TbOrderTeams, s => s.TbOrderServices, t => t.TbOrderPayments, g => g.TbOrderLocations).AsNoTracking())
                .FirstOrDefaultAsync();

            // The 404 status goes into the response object rather than being thrown.
            if (order == null)
                return _responseMessageService.ErrorMessage(_localizer["notfound"], 404);

            // Collects each distinct category across the order's services.
            order.ServiceCategoryCode = await _commonUOW.ServiceRepo.GetAll(e => order.OrderServices.Select(a => a.ServiceCode).Contains(e.ServiceCode)).Select(a => a.ServiceCategoryCode).Distinct().ToListAsync();

            //Check if No Lat lng Create it
            if (order != null && order.OrderLocations.Any())
                foreach (var orderLocation in order.OrderLocations)
                {
                    // A location with no agent location gets one, made from the agent's code and
                    // city and this location's coordinates.
                    if (orderLocation.AgentLocationId == null)
                    {
                        TbAgentLocation agentLocation = new TbAgentLocation();
                        agentLocation.AgentCode = order.Agent.AgentCode.Value;
                        agentLocation.CityCode = order.Agent.CityCode;
                        agentLocation.Name = "-";
                        agentLocation.Address = "-";
                        agentLocation.Lat = orderLocation.Lat;
                        agentLocation.Lng = orderLocation.Lng;
                        agentLocation.CreatedDate = _clockService.Now;
                        _commonUOW.AgentLocationRepo.Add(agentLocation);
                        // Saved before the link below so that agentLocation.Id can be read.
                        _commonUOW.SaveAll();

                        // Loads the order location through the repository, because the DTO is
                        // detached, and then saves the new link.
                        var entity = _commonUOW.OrderLocationRepo.GetAll(a => a.OrderLocationCode == orderLocation.OrderLocationCode).FirstOrDefault();
                        entity.AgentLocationId = agentLocation.Id;
                        _commonUOW.SaveAll();

                        // Keeps the returned DTO in step with what was just saved.
                        orderLocation.AgentLocationId = agentLocation.Id;
                        orderLocation.Name = "-";
                        orderLocation.Address = "-";
                    }
                    if (orderLocation.CityId == null)
                    {
                        // This reads order.CityCode before it is overwritten further down.
                        orderLocation.CityId = order.CityCode;
                    }
                }

            //Round Price
            if (order != null && order.OrderServices.Any())
                foreach (var orderService in order.OrderServices)
                {
                    // Divides by quantity, or by 1 when quantity is null, then rounds to two
                    // places: a price of 100 with quantity 3 gives 33.33.
                    orderService.Price = Math.Round(orderService.Price / (orderService.Quantity ?? 1), 2);
                    orderService.TimeCount = _commonUOW.ServiceRepo.GetAll(a => a.ServiceCode == orderService.ServiceCode).Select(a => a.TimeCount).FirstOrDefault();
                }


            order.Locations = _commonUOW.AgentLocationRepo.GetAll(a => a.AgentCode == order.Agent.AgentCode)
                .AsNoTracking().ToList()
                .Select(a=>_mapper.Map<AgentLocationDto>(a)).ToList();
            var selectedLocation = order.Locations.Where(a => a.IsSelected).FirstOrDefault();

            // Replaced by the selected location's city, or 0 when no location is selected.
            order.CityCode = selectedLocation != null ? selectedLocation.CityCode.Value : 0; ;

            return _responseMessageService.SuccessMessage(order);
        }
        public async Task<GeneralResponse> GetOrderDropDownData()
        {
            var orderType =await _commonUOW.TeamRepo
                .GetAll(a => !a.IsDeleted && a.IsActive)
                .Select(a => new LookupItem<int, string>(a.TeamCode, a.TeamName)).ToListAsync();

            var Order=await _commonUOW.CityRepo.GetAll(a => !a.IsDeleted && a.IsActive)
                .Select(a => new LookupItem<int, string>(a.CityCode, a.CityName)).ToListAsync();


            // Teams go under the Team key and cities under the City key.
            return _responseMessageService.SuccessMessage(new { Team = orderType, City = Order });
        }
    }
}
