/*
 * Builds the invoice detail view for one order by running several separate queries and merging
 * their results into one anonymous response object. The order's invoice service lines are read
 * twice: once grouped per service, with a summed price and a derived quantity, and once as a flat
 * list. The code also reads the order's team assignments and the invoice header with its
 * attachment image paths, and looks up the invoice creator's name. The order row is read last; if
 * it is missing, a 404 error is returned, and any exception becomes an error response.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {
        public async Task<GeneralResponse> OrderInvoiceDetail(long orderCode)
        {
            try
            {
                // Groups the lines by service. Quantity is the summed line price divided by the
                // service's catalog price: three lines of 50 for a service priced 50 give Price
                // 150 and Quantity 3. Notes and ServiceName come from the first line in each
                // group. Groups are sorted by summed price, lowest first.
                var servicesDtos = await _context.TbInvoiceServices
                    .Where(os => os.OrderCode == orderCode)
                    .GroupBy(a => a.ServiceCode)
                    .Select(os => new
                    {
                        ItemPrice = os.FirstOrDefault()!.ServiceCodeNavigation.Price,
                        Price = os.Sum(a => a.Price),
                        Quantity = os.Sum(a => a.Price) / (os.FirstOrDefault().ServiceCodeNavigation.Price),
                        Notes = os.FirstOrDefault()!.Notes,
                        ServiceName = os.FirstOrDefault()!.ServiceCodeNavigation.ServiceName
                    })
                    .OrderBy(a => a.Price)
                    .ToListAsync();


                // Produces one entry per team assignment row on the order, pairing the team name
                // with its work time label.
                var teamDtous = await _context.TbOrderTeams.Include(ot => ot.TeamCodeNavigation).Include(ot => ot.WorkTimeCodeNavigation)
                        .Where(ot => ot.OrderCode == orderCode)
                        .Select(ot => new OrderDetailsTeamDto
                        {
                            TeamName = ot.TeamCodeNavigation.TeamName,
                            WorkTime = ot.WorkTimeCodeNavigation.WorkTime
                        }).ToListAsync();


                // Lists every invoice service line for the order without grouping, so the response
                // carries both the grouped and the line-by-line view.
                var itemsDto = await _context.TbInvoiceServices.Where(i => i.OrderCode == orderCode)
                .Select(i => new InvoiceDetailsServiceDto
                {
                    Price = i.Price,
                    Notes = i.Notes,
                    ServiceName = i.ServiceCodeNavigation.ServiceName,
                }).ToListAsync();

                // Takes the first invoice matching the order, or null if there is none; only its
                // attachment images are eagerly included.
                var invoice = await _context.TbInvoices
                    .Include(i => i.TbInvoiceAttachImages)
                    .FirstOrDefaultAsync(i => i.OrderCode == orderCode);

                // When no invoice exists, the DTO is still built, with zero amounts, false for
                // IsCancel, an empty image list and a default date. The extra user repository
                // query for CreatedName runs only when an invoice was found.
                var invoiceDto = new InvoiceDetailsDto()
                {
                    PaymentTypeName = invoice?.PaymentTypeCodeNavigation?.PaymentTypeName ?? null,
                    Total = invoice?.Total ?? 0,
                          Tax = invoice?.Tax ?? 0,
                          Net = invoice?.Net ?? 0,
                          Notes = invoice?.Notes ?? null,
                          IsCancel = invoice?.IsCancel ?? false,
                          AttachImagePaths = invoice?.TbInvoiceAttachImages.Select(img => img.AttachImagePath).ToList() ?? new List<string>(),
                          Discount = invoice?.Discount ?? null,
                          CreatedDate = invoice != null ? invoice.CreatedDate : default,
                          CreatedName = invoice == null ? null : await _commonUOW.UserRepo.GetAll(a => a.UserCode == invoice.CreatedBy).Select(a => a.Name).FirstOrDefaultAsync()
                };

                // Projects the order's header fields and its agent, city and district names. The
                // order's existence is checked only here, after the earlier queries have already
                // run.
                var dt = await _context.TbOrders
                    .Include(o => o.AgentCodeNavigation)
                    .Include(o => o.CityCodeNavigation)
                    .Include(o => o.DistrictCodeNavigation)
                    .Where(o => o.OrderCode == orderCode)
                    .Select(o => new
                    {
                        o.IsFinish,
                        o.IsConfirmed,
                        o.IsReopen,
                        AgentName = o.AgentCodeNavigation.AgentName,
                        Mobile = o.AgentCodeNavigation.Mobile,
                        CityName = o.CityCodeNavigation.CityName,
                        o.VisitDate,
                        o.OrderCode,
                        o.DiscountAmount,
                        o.DiscountAmountAdd,
                        o.DiscountType,
                        o.DiscountTypeAdd,
                        DistrictName = o.DistrictCodeNavigation.DistrictName
                    })
                    .FirstOrDefaultAsync();

                // A missing order returns a localized not-found error with status 404, even if
                // invoice rows exist for that code.
                if (dt == null)
                    return _responseMessageService.ErrorMessage(_localizer["notfound"], 404);

                // Because the response is an anonymous type, its property names define the
                // serialized shape: ItemsDtos holds the grouped services and ItemsDto holds the
                // flat lines.
                var responseDto = new
                {
                    ItemsDtos = servicesDtos,
                    TeamDtous = teamDtous,
                    ItemsDto = itemsDto,
                    InvoiceDto = invoiceDto,
                    dt?.AgentName,
                    dt?.Mobile,
                    dt?.CityName,
                    dt.OrderCode,
                    dt.DiscountAmount,
                    dt.DiscountType,
                    dt.VisitDate,
                    dt?.DistrictName
                };
                return _responseMessageService.SuccessMessage(responseDto);
            }
            catch (Exception ex)
            {
                // Any exception from the queries is returned as an error carrying the exception's
                // message, with no status code passed.
                return _responseMessageService.ErrorMessage(ex.Message);
            }
        }
    }
}
