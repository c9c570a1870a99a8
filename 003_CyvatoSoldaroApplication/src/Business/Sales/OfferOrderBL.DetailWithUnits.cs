/*
 * Loads one offer order by id as a projection of its client, status, visit and note fields plus
 * its detail lines, then attaches to each line the units its item can be sold in, and returns the
 * result in a success response. The order and its lines are read in one awaited query. Units are
 * then fetched with one separate synchronous query per detail line.
 */
using Microsoft.EntityFrameworkCore;

using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Infrastructure.Services.Common;


namespace Cyvato.Soldaro.Application.Business.Sales
{

    public partial class OfferOrderBL : EntitiesBusinessCommon<OfferOrderMaster, OfferOrderDto, EditOfferOrderDto, OfferOrderParam>, IOfferOrderBL
    {
        public async Task<GeneralResponse> GetDetail(int id)
        {
            var cat = await _commonUOW.OfferOrderMasterRepo.GetAll(a => a.Id == id, s => s.OfferOrderDetails).Select(a => new
            {
                id = a.Id,
                clientName = a.Client.AgentName,
                clientId = a.ClientId,
                a.TotalAddDiscount,
                a.TotalAddDiscountType,
                a.OfferOrderStatus,
                OfferOrderStatusName = a.OfferOrderStatus.ToString(),
                a.ClientLocationId,
                a.ClientVisitDate,
                a.AcutalVisitDate,
                a.SalsePersonId,
                a.Notes,
                a.Terms,
                a.ChangeQuantityMessage,
                details = a.OfferOrderDetails.Select(x => new OfferOrderDetailListDto
                {
                    Id = x.Id,
                    ItemId = x.ItemId,
                    ClientQuantity = x.ClientQuantity,
                    Quantity = x.ApprovedQuantity,
                    Discount = x.Discount,
                    DiscountType = x.DiscountType,
                    OfferOrderMasterId = x.OfferOrderMasterId,
                    UnitId = x.UnitId,
                    Price = x.Price
                })
            })
                .FirstOrDefaultAsync();


            // No order with this id yields an error response with code 400 and the localized
            // "notfound" text.
            if (cat == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);



            foreach (var detail in cat.details)
            {
                // Each service unit row for the line's item gives the large unit's id, its NameAr,
                // and the conversion factor; an item with no rows gets an empty list.
                var result = _commonUOW.ServiceUnitRepo.GetAll(x=>x.ItemId == detail.ItemId).Select(x => new UnitList()
                {
                    Id = x.LargeUnitId,
                    Name = x.LargeUnit.NameAr,
                    ConversionFactor = x.ConversionFactor

                }).ToList();

                detail.Units = result;


            }


            // The success message text is empty; the payload is the projected order with units
            // filled in.
            return _iGeneralResponseMessageService.SuccessMessage(cat, "", 200);
        }
    }
}
