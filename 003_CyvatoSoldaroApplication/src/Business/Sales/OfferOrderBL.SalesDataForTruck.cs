/*
 * Builds the data needed to assign trucks to one offer order. It loads the order with `param.Id`,
 * keeping only detail lines that still have approved quantity left to deliver, and gives each line
 * the units its item can be sold in. It then gathers the client's agent locations and the active
 * trucks that serve the city of the order's client location. All of this is returned in one
 * success response, and any exception is turned into a 400 error carrying the exception message.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.Reporting.NETCore;
using Microsoft.SqlServer.Server;
using Cyvato.Soldaro.Application.Business.Lookup;
using Microsoft.EntityFrameworkCore.Query;
using System;
using System.Linq;
using System.Threading.Tasks;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    public partial class OfferOrderBL : EntitiesBusinessCommon<OfferOrderMaster, OfferOrderDto, EditOfferOrderDto, OfferOrderParam>, IOfferOrderBL
    {
        public virtual async Task<GeneralResponse> GetOrderSalesDataForTruck(TruckGetParam param)
        {
            try
            {
                // The projection runs as one query. Quantity is the amount still open: approved 10
                // and delivered 4 gives 6. Lines at zero or below are dropped, and
                // SalesOrderReceivedMasterId is set to 0 for every line.
                var order = await _commonUOW.OfferOrderMasterRepo.GetAll(a => a.Id == param.Id).Select(a =>
                 new
                 {
                     acutalVisitDate = a.AcutalVisitDate,
                     clientVisitDate = a.ClientVisitDate,
                     id = a.Id,
                     clientLocationId = a.ClientLocationId,
                     cityId = a.ClientLocation.CityCode,
                     totalAddDiscount = a.TotalAddDiscount,
                     notes = a.Notes,
                     terms = a.Terms,
                     totalAddDiscountType = a.TotalAddDiscountType,
                     clientId = a.ClientId,
                     details = a.OfferOrderDetails
                     .Where(d => (d.ApprovedQuantity - d.DeliveryQuantity) > 0M)
                     .Select(d => new OfferOrderDetailTrunckDto
                     {
                         Id = d.Id,
                         ItemName = d.Item.ServiceName,
                         ApprovedQuantity = d.ApprovedQuantity,
                         ClientQuantity = d.ClientQuantity,
                         Quantity = (d.ApprovedQuantity - d.DeliveryQuantity),
                         ItemId = d.ItemId,
                         Price = d.Price,
                         Discount = d.Discount,
                         DiscountType = d.DiscountType,
                         UnitId = d.UnitId,
                         IsFree = d.IsFree,
                         OriginalPrice = d.OriginalPrice,
                         UnitName = d.Unit.NameAr,
                         DiscountTypeName = d.DiscountType.ToString(),
                         SalesOrderReceivedMasterId = 0
                     }).ToList()
                 }).FirstOrDefaultAsync();

                // If no line has quantity left, the method stops with a localized 400 message and
                // does not look up trucks.
                if (order.details.Count() == 0)
                {
                    var message5 = _iGeneralResponseMessageService.ErrorMessage(_localizer["AllQuntityShippingOrDelivery"], 400);
                    return message5;

                }
                if (order != null)
                {
                    foreach (var detail in order.details)
                    {
                        // This runs one synchronous query per detail line. Each unit entry takes
                        // its Id from LargeUnitId and carries the ConversionFactor from the item's
                        // service-unit row.
                        var units = _commonUOW.ServiceUnitRepo.GetAll(x => x.ItemId == detail.ItemId)
       .Select(x => new UnitList() { Id = x.LargeUnitId, Name = x.LargeUnit.NameAr, ConversionFactor = x.ConversionFactor }).ToList();
                        detail.Units = units;
                    }
                }


                // Matches agent locations whose AgentCode equals the order's clientId. They are
                // returned under the name "cities".
                var cities = await _commonUOW.AgentLocationRepo.GetAll(a => a.AgentCode == order.clientId).Select(a => new
                { id = a.AgentLocationCode, name = a.Name }).ToListAsync();

                // A visit date supplied by the caller is kept; otherwise the order's actual visit
                // date is written back into param.
                param.AcutalVisitDate = param.AcutalVisitDate ?? order.acutalVisitDate;

                // A truck qualifies only when it is active and at least one of its cities has the
                // CityCode of the order's client location. Its display name joins the truck's name
                // and number with a comma.
                var truks = await _commonUOW.ShippingTruckRepo.GetAll(a => a.IsActive == true && a.Cities.Any(a => a.CityId == order.cityId)).Select(a => new TruckDto()
                {
                    id = a.Id,
                    name = a.Name + " , " + a.TruckNumber,
                    truckNumber = a.TruckNumber,
                    isSelected = false
                }

                ).ToListAsync();


                // The payload holds the trucks under list, the order under data, and the client's
                // locations under cities.
                var message = _iGeneralResponseMessageService.SuccessMessage(new { list = truks, data = order, cities = cities }, message: "", statusCode: 200);
                return message;

            }
            catch (Exception ex)
            {

                // Any failure, including a database error, comes back as a 400 error with the raw
                // exception message.
                var message = _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
                return message;
            }

        }
    }
}
