/*
 * Builds a list of active shipping trucks, each with its driver's name and its finished offer
 * orders, for a response. A single query projects trucks and their nested orders. The trucks with
 * no finished orders are then removed in memory before the result is wrapped in a success message.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    public partial class OfferOrderBL : EntitiesBusinessCommon<OfferOrderMaster , OfferOrderDto , EditOfferOrderDto , OfferOrderParam> , IOfferOrderBL
    {
     
        /// <summary>
        /// Takes no parameters and returns every qualifying truck at once, with no paging.
        /// </summary>
        public async Task<GeneralResponse> GetTrucksGroupedByDriver()
        {
            // Trucks come ordered by Id. Each truck's orders are only those with Finished status,
            // sorted by actual visit date, with client name and mobile taken from the order's
            // client.
            var trucks = await _commonUOW.ShippingTruckRepo
                .GetAll(a => a.IsActive, a => a.OfferOrders)
                .OrderBy(a => a.Id)
                .Select(s => new
                {
                    s.TruckNumber,
                    s.Name,
                    TruckDriver = s.TruckDriver.EmployeeName,
                    Orders = s.OfferOrders.Where(s =>  s.OfferOrderStatus == OfferOrderStatus.Finished)
                    .OrderBy(a => a.AcutalVisitDate)
                    .Select(e => new
                    {
                        e.Id,
                        e.AcutalVisitDate,
                        ClientName = e.Client.AgentName,
                        e.Client.Mobile,
                        e.TotalQuantity,
                        e.NetPrice,
                        e.OfferOrderStatus,
                    })
                })
                .ToListAsync();
            // Runs after ToListAsync, so empty trucks are dropped in memory rather than by the
            // query.
            return _iGeneralResponseMessageService.SuccessMessage(trucks.Where(a=>a.Orders.Any()).ToList());
        }

     
    }
}
