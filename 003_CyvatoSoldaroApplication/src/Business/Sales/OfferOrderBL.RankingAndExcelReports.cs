/*
 * Builds ranking data and spreadsheet reports that compare clients' credit limits with committed
 * sales. It also changes offer order statuses with history, groups clients and trailer names for
 * filters, and provides quarter and period sales helpers. Committed credit is summed from the
 * NetPrice of accepted or paid offers whose sales request has FormPresented set and no
 * OrderMasterReference_2, matched to a ranking row by client name. ChangeStatus keeps a linked
 * sales request's status in step with the offer and records an OfferOrderHistory row on every real
 * change. The Excel methods hand their rows to ReportUtilities for rendering or export.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Common.Enumerations.Configuration;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Common.Utilities;
using Cyvato.Soldaro.Core.Entities.Configuration;
using Cyvato.Soldaro.Core.Entities.Inventory;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Integration.CargosIntegrationService;
using Cyvato.Soldaro.Integration.CargosIntegrationService.Dto;
using EntityFramework.Extensions;
using EntityFramework.Future;
using Hangfire;
using LinqKit.EntityFramework;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using NetTopologySuite.Geometries;
using Comprantar = Cyvato.Soldaro.Core.Entities.Sales.Comprantar;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    public partial class OfferOrderBL : EntitiesBusinessCommon<OfferOrderMaster, OfferOrderDto, EditOfferOrderDto, OfferOrderParam>, IOfferOrderBL

    {
        /// <summary>
        /// Returns the current user's ranking rows, newest DateOrder first, passed through
        /// SkipAndTake(0, 1000). Each row carries its credit limit, its sales request count, and a
        /// committed credit summed from accepted or paid offers with the same client name.
        /// </summary>
        public async Task<GeneralResponse> RankingAsync()
        {
            var report = await _commonUOW.OfferOrderRankingRepo.FindAll(q => q.Creator == UserCurrent.Id).Select(s=> new
            {
                Plate = s.Creator,
                ClientId = s.ClientId,
                ClientName = s.ClientName,
                Remolques = s.SalesRequests.ToList(),
                CreditLimit = s.CreditLimit

            }).ToListAsync();

            // The join and filters stay an IQueryable, so each ranking row's CommitedCredit
            // becomes a correlated sum inside the ranking query.
            var query = from offer in _commonUOW.OfferOrderMasterRepo.GetAll()
                        join rq in _commonUOW.SalesRequestMasterRepo.GetAll() on offer.SalesRequestMasterId equals rq.Id
                        where offer.SalesRequestMasterId != null
                              && rq.FormPresented != null
                              && (offer.OfferOrderStatus == OfferOrderStatus.ACCEPTED || offer.OfferOrderStatus == OfferOrderStatus.PAID )
                              && rq.OrderMasterReference_2 == null
                        select new { offer.ClientName, offer.CreditLimit, offer.NetPrice };


            var rankings = _commonUOW.OfferOrderRankingRepo.FindAll(q=> q.Creator == UserCurrent.Id).Select(group => new RankingOfferOrder
            {
                ClientId = group.ClientId,
                ClientName = group.ClientName,
                CreditLimit = group.CreditLimit,
                CommitedCredit = query.Where(q=> q.ClientName == group.ClientName).Sum(s=> s.NetPrice),
                SalesRequestCount = group.SalesRequests.Count(),
                DateOrder = group.DateOrder
            }).OrderByDescending(r => r.DateOrder)
             .SkipAndTake(0, 1000).ToList();

            return _iGeneralResponseMessageService.SuccessMessageParams(rankings);
           
        }

        /// <summary>
        /// Sets an offer order's status. Accepting requires NetPrice not above the client's
        /// CreditLimit, so an equal amount passes. A history row is added only when the status
        /// actually changes, and a linked sales request receives the same status.
        /// </summary>
        public async Task<GeneralResponse> ChangeStatus(ChangeStatusDto dto)
        {
            var offerOrder = await _commonUOW.OfferOrderMasterRepo.SingleOrDefaultAsync(q => q.Id == dto.Id, s => s.Client);
            if (offerOrder == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["ClientLimitLessNet"], 400);

            if (dto.Status == OfferOrderStatus.ACCEPTED)
            {
                if (offerOrder.NetPrice > offerOrder.Client.CreditLimit)
                    return _iGeneralResponseMessageService.ErrorMessage("ClientLimitLessNet", 400);
            }

            if (offerOrder.OfferOrderStatus != dto.Status)
            {
                var history = new OfferOrderHistory
                {
                    OfferOrderId = offerOrder.Id,
                    OldStatus = offerOrder.OfferOrderStatus,
                    NewStatus = dto.Status,
                };
                LogRowRegister(history);
                _commonUOW.OfferOrderHistoryRepo.Add(history);
            }

            offerOrder.OfferOrderStatus = dto.Status;
            _commonUOW.OfferOrderMasterRepo.Update(offerOrder);

            if (offerOrder.SalesRequestMasterId != null)
            {
                var salesRequest = await _commonUOW.SalesRequestMasterRepo.GetAll(a => a.Id == offerOrder.SalesRequestMasterId).FirstOrDefaultAsync();
                // The cast converts by the enum's numeric value, so SalesRequestStatus must hold a
                // matching number for every OfferOrderStatus that reaches here.
                salesRequest.SalesRequestStatus = (SalesRequestStatus)offerOrder.OfferOrderStatus;
                _commonUOW.SalesRequestMasterRepo.Update(salesRequest);
            }

            // A single save call follows the history, order and sales request updates.
            await _commonUOW.OfferOrderMasterRepo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Returns one filter entry per distinct client that has a VictoriaLegalName and appears on
        /// some order line with a RouteId. Rows are loaded first and then deduplicated in memory on
        /// name, Id and VictoriaClientId.
        /// </summary>
        public async Task<List<FiltersOfferOrder>> GroupOfferOrders()
        {
            var data = await _commonUOW.OfferOrderDetailRepo
                .FindAll(
                    q => q.RouteId != null &&
                         q.OfferOrderMaster.Client != null &&
                         q.OfferOrderMaster.Client.VictoriaLegalName != null,
                    s => s.OfferOrderMaster.Client
                )
                .Select(s => new
                {
                    s.OfferOrderMaster.Client.VictoriaLegalName, 
                    s.OfferOrderMaster.Client.Id,
                    s.OfferOrderMaster.Client.VictoriaClientId
                })
                .ToArrayAsync();

            var result = data.GroupBy(g => new
            {
                g.VictoriaLegalName,
                g.Id,
                g.VictoriaClientId
            },
            (key, s) => new FiltersOfferOrder
            {
                Client = new Client()
                {
                    VictoriaLegalName = key.VictoriaLegalName,
                    Id = key.Id,
                    VictoriaClientId = key.VictoriaClientId,
                }
            }).ToList();

            return result;

        }

        /// <summary>
        /// Returns one filter entry per distinct non-null LegalNameTrailer on routed order lines.
        /// The name is placed in VictoriaLegalName, with Id and VictoriaClientId set to 0.
        /// </summary>
        public async Task<List<FiltersOfferOrder>> GroupOfferOrdersTrailer()
        {
            var data = await _commonUOW.OfferOrderDetailRepo
                .FindAll(
                    q => q.RouteId != null &&
                         q.OfferOrderMaster.LegalNameTrailer != null,
                    s => s.OfferOrderMaster.Client
                )
                .Select(s => new
                {
                    s.OfferOrderMaster.LegalNameTrailer,
                })
                .ToArrayAsync();

            var result = data.GroupBy(g => new
            {
                g.LegalNameTrailer,
            },
            (key, s) => new FiltersOfferOrder
            {
                Client = new Client()
                {
                    VictoriaLegalName = key.LegalNameTrailer,
                    Id = 0,
                    VictoriaClientId = 0,
                }
            }).ToList();

            return result;

        }

        /// <summary>
        /// Loads one order through the base with foreign keys, sales request details, lines and
        /// history included.
        /// </summary>
        public override OfferOrderDto GetOne(long id)
        {
            var gg = previousYTD();
            var currentQuarter = GetQuarter(DateTime.Now.Month);
            var r = GetPreviousQuarter(DateTime.Now.Month, DateTime.Now.Year);
            var bsae = _baseBL.GetOne(UserCurrent.BaseId); 
            var offerOrder = base.GetOne(id,OfferOrderParam.Include_EntityForeignKeys
                | OfferOrderParam.Include_SalesRequestDetails
                | OfferOrderParam.Include_OfferOrderDetails
                | OfferOrderParam.Include_OfferOrderHistories
                );

            return offerOrder;
        }

        (DateTime StartDate, DateTime EndDate) GetQuarter(int month)
        {
            // Picks the quarter holding the month, always in the current year, ending at 23:59:00
            // of its last day. A month of 4 gives months 4 to 6, ending on the 30th of month 6.
            if (month <= 3)
                return (new DateTime(DateTime.Now.Year, 1, 1), new DateTime(DateTime.Now.Year, 3, DateTime.DaysInMonth(DateTime.Now.Year, 3), 23,59,00));
            else if (month <= 6)
                return (new DateTime(DateTime.Now.Year, 4, 1), new DateTime(DateTime.Now.Year, 6, DateTime.DaysInMonth(DateTime.Now.Year, 6), 23, 59, 00));
            else if (month <= 9)
                return (new DateTime(DateTime.Now.Year, 7, 1), new DateTime(DateTime.Now.Year, 9, DateTime.DaysInMonth(DateTime.Now.Year, 9), 23, 59, 00));
            else
                return (new DateTime(DateTime.Now.Year, 10, 1), new DateTime(DateTime.Now.Year, 12, DateTime.DaysInMonth(DateTime.Now.Year, 12),23,59,00));

        }

        /// <summary>
        /// Returns the quarter before the one holding currentMonth, ending at 23:59:00 of its last
        /// day. Example: month 2 gives quarter (2 - 1) / 3 + 1 = 1, and previous 0 wraps to quarter
        /// 4 of the prior year, months 10 to 12. Month 8 gives quarter 3 and returns months 4 to 6
        /// of the same year.
        /// </summary>
        public (DateTime StartDate, DateTime EndDate) GetPreviousQuarter(int currentMonth, int currentYear)
        {
            int currentQuarter = (currentMonth - 1) / 3 + 1;

            int previousQuarter = currentQuarter - 1;
            int year = currentYear;

            if (previousQuarter == 0)
            {
                previousQuarter = 4;
                year -= 1;
            }

            DateTime startDate;
            DateTime endDate;

            switch (previousQuarter)
            {
                case 1:
                    startDate = new DateTime(year, 1, 1);
                    endDate = new DateTime(year, 3, DateTime.DaysInMonth(year, 3), 23, 59, 00);
                    break;
                case 2:
                    startDate = new DateTime(year, 4, 1);
                    endDate = new DateTime(year, 6, DateTime.DaysInMonth(year, 6), 23, 59, 00);
                    break;
                case 3:
                    startDate = new DateTime(year, 7, 1);
                    endDate = new DateTime(year, 9, DateTime.DaysInMonth(year, 9), 23, 59, 00);
                    break;
                case 4:
                    startDate = new DateTime(year, 10, 1);
                    endDate = new DateTime(year, 12, DateTime.DaysInMonth(year, 12), 23, 59, 00);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("El cuatrimestre no es válido.");
            }

            return (startDate, endDate);

        }

        /// <summary>
        /// Sums NetPrice of the current user's orders created from the first day of the current
        /// year up to now.
        /// </summary>
        public decimal previousYTD()
        {
            return _commonUOW.OfferOrderMasterRepo.FindAll(q =>
            q.Creator == UserCurrent.Id &&
            ((q.CreationDate >= new DateTime(DateTime.Now.Year, 1, 1)) && (q.CreationDate <= DateTime.Now)))
               .Select(s => s.NetPrice).Sum();
        }

        /// <summary>
        /// Sums NetPrice of the current user's orders created in the current calendar month, up to
        /// 23:59:00 of its last day.
        /// </summary>
        public decimal previousTD()
        {

            return _commonUOW.OfferOrderMasterRepo.FindAll(q =>
            q.Creator == UserCurrent.Id &&
            (q.CreationDate <= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month),23,59,00))
            && (q.CreationDate >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1)))
               .Select(s => s.NetPrice).Sum();
        }


        /// <summary>
        /// Copies five scheduling and contract fields from the DTO onto the order and saves. The
        /// status is not changed.
        /// </summary>
        public async Task<GeneralResponse> Autorized(AutorizeOfferOrderDto dto)
        {
            var offerOrder = await _commonUOW.OfferOrderMasterRepo.SingleOrDefaultAsync(q =>
                                        q.Id == dto.Id);

            offerOrder.ExpectedExportBLDate = dto.StatusDatedto;
            offerOrder.Durationoffilter = dto.DurationOfNavigation;
            offerOrder.Contract = dto.Contract;
            offerOrder.ScheduleOfVaccinationVessel = dto.ScheduleOfVaccinationVessel;
            offerOrder.ScheduleOfVesselPublication = dto.ScheduleOfVesselPublication;
            _commonUOW.OfferOrderMasterRepo.Update(offerOrder);
            await _commonUOW.OfferOrderMasterRepo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }


        /// <summary>
        /// Produces the VentasFrecuentes report bytes from per-client credit rows plus one header
        /// object of labels and per-quarter cells.
        /// </summary>
        public async Task<byte[]> ExcelReportAsyns()
        {
            // ToList materialises the rows, so the ranking projection below runs in memory. query
            // is still sent to the database each time it is summed.
            var report = _commonUOW.OfferOrderRankingRepo.FindAll(q => q.Creator == UserCurrent.Id).Select(s => new
            {
                Plate = s.Creator,
                ClientId = s.ClientId,
                ClientName = s.ClientName,
                Remolques = s.SalesRequests.ToList(),
                CreditLimit = s.CreditLimit

            }).ToList();

            var query = from offer in _commonUOW.OfferOrderMasterRepo.GetAll()
                        join rq in _commonUOW.SalesRequestMasterRepo.GetAll() on offer.SalesRequestMasterId equals rq.Id
                        where offer.SalesRequestMasterId != null
                              && rq.FormPresented != null
                              && (offer.OfferOrderStatus == OfferOrderStatus.ACCEPTED || offer.OfferOrderStatus == OfferOrderStatus.PAID)
                              && rq.OrderMasterReference_2 == null
                        select new { offer.ClientName, offer.CreditLimit, offer.NetPrice };

            // For each client, sale is the committed sum and SalesRequests is CreditLimit minus
            // it. RequestLoad counts linked requests, and OfferSales is CreditLimit minus 45000
            // per request. Example: limit 200000, sale 50000 and 2 requests give SalesRequests
            // 150000, RequestLoad 2 and OfferSales 110000. Rows are ordered by SalesRequests,
            // largest first.
            var rankings = (from item in report
                            let sale = query.Where(q => q.ClientName == item.ClientName).Sum(s => s.NetPrice)
                            select new
                            {
                                item.ClientName,
                                item.CreditLimit,
                                CommitedCredit = query.Where(q => q.ClientName == item.ClientName).Sum(s => s.NetPrice),
                                SalesRequests = item.CreditLimit - sale,
                                RequestLoad = item.Remolques.Count(),
                                OfferSales = item.CreditLimit - (item.Remolques.Count() * 45000)
                            }).OrderByDescending(r => r.SalesRequests).SkipAndTake(0, 1000).ToList();

            // Scales amounts down by 1000 as floats. OfferSales becomes SalesRequests minus
            // OfferSales, so the example gives 200, 50, 150, 2 and 150 - 110 = 40.
            var scaledRankings = rankings.Select(item => new
            {
                item.ClientName,
                CreditLimit = float.Parse(item.CreditLimit.ToString()) / 1000,
                CommitedCredit = float.Parse(item.CommitedCredit.ToString()) / 1000,
                SalesRequests = float.Parse(item.SalesRequests.ToString()) / 1000,
                item.RequestLoad,
                OfferSales = float.Parse(item.SalesRequests.ToString()) / 1000 - float.Parse(item.OfferSales.ToString()) / 1000
            }).ToList();

            // The single header object supplies the report's row labels and quarter cells. The
            // accumulated-sales label includes the current month's total from previousTD with two
            // decimals. The four expected-sales cells all hold the sum of non-zero credit limits
            // divided by 1000.
            var revenueReport = new List<object>{new
            {
                CantCupos = "Cantidad de Cupos",
                CantCuposQ1=0,
                CantCuposQ2=0,
                CantCuposQ3=0,
                CantCuposQ4=0,
                CantCuposAQ1 = 0,
                CantCuposAQ2 = 0,
                CantCuposAQ3 = 0,
                CantCuposAQ4 = 0,
                OfferAccept = "Ofertas Aceptadas",
                OfferAcceptQ1 = 17,
                OfferAcceptQ2 = 5,
                OfferAcceptQ3 = 19,
                OfferAcceptQ4 = 6,
                OfferAcceptPQ1 = 17,
                OfferAcceptPQ2 = 5,
                OfferAcceptPQ3 = 19,
                OfferAcceptPQ4 = 6,
                OfferPaid="Ofertas Pagadas",
                OfferPaidQ1 = 0,
                OfferPaidQ2 = 0,
                OfferPaidQ3 = 0,
                OfferPaidQ4 = 0,
                OfferPaidPQ1 = 0,
                OfferPaidPQ2 = 0,
                OfferPaidPQ3 = 0,
                OfferPaidPQ4 = 0,
                AccumulatedSalesForPeriodoMM = "Ventas Acumuladas"+ " " + $"{previousTD().ToString("N2")}",
                AccumulatedSalesForPeriodoMMAQ1 = 0,
                AccumulatedSalesForPeriodoMMAQ2 = 0,
                AccumulatedSalesForPeriodoMMAQ3 = 0,
                AccumulatedSalesForPeriodoMMAQ4 = 0,
                AccumulatedSalesByCreditLimited= $"Ventas Esperadas desde {report.Where(s=> s.CreditLimit != 0 & s.CreditLimit.ToString() != null).Select(s=> s.CreditLimit/1000).Sum()}",
                AccumulatedSalesByPeriodoMQ1= report.Where(s => s.CreditLimit != 0 & s.CreditLimit.ToString() != null).Select(s => s.CreditLimit / 1000).Sum(),
                AccumulatedSalesByPeriodoMQ2= report.Where(s => s.CreditLimit != 0 & s.CreditLimit.ToString() != null).Select(s => s.CreditLimit / 1000).Sum(),
                AccumulatedSalesByPeriodoMQ3= report.Where(s => s.CreditLimit != 0 & s.CreditLimit.ToString() != null).Select(s => s.CreditLimit / 1000).Sum(),
                AccumulatedSalesByPeriodoMQ4= report.Where(s => s.CreditLimit != 0 & s.CreditLimit.ToString() != null).Select(s => s.CreditLimit / 1000).Sum(),
                VarianceCRED="Varianza",
                VarianceCREDQ1 = 0,
                VarianceCREDQ2 = 0,
                VarianceCREDQ3 = 0,
                VarianceCREDQ4 = 0
            } };

            // Passes the header, the scaled rows, the VentasFrecuentes.rdlc definition and a name
            // to ReportUtilities, and returns the bytes it produces.
            var ms = ReportUtilities.ByteReportConfigure(revenueReport.FirstOrDefault()!,
                 scaledRankings, "VentasFrecuentes.rdlc", "VentasFrecuentes");

            return ms;
            
        }

        /// <summary>
        /// Exports the current user's ranking rows, with columns named by the projection, through
        /// ReportUtilities as VentasFrecuentes.xlsx.
        /// </summary>
        public async Task<FileContentResult> ExcelReportCommitedAsyns()
        {
            var rankings = await _commonUOW.OfferOrderRankingRepo.FindAll(q => q.Creator == UserCurrent.Id).Select(s => new
            {
                PLACA_ASIGNADA = s.Creator,
                CODIGO_CLIENTE = s.ClientId,
                CLIENTE = s.ClientName,
                CUPO_DE_CREDITO = s.CreditLimit,
                REMOLQUES = s.SalesRequests.ToList(),
            }).ToListAsync();

            return ReportUtilities.exportExcelWithDataTable(rankings,"VentasFrecuentes.xlsx");

        }

        /// <summary>
        /// Formats a route as "origin - destination" from its loading and discharge places. An
        /// unknown route gives an empty string, and a missing place name leaves its side empty, as
        /// in "A - ".
        /// </summary>
        public string GetJourneyOriginDestination(int routeId)
        {
            var route = _commonUOW.RouteRepo.AsQueryable(c => c.ClientPlaceOfLoadingEntity, c => c.ClientPlaceOfDischargeEntity);

            var selectedRoute = route.FirstOrDefault(c => c.Id == routeId);

            string originName = "", destinyName = "";

            if (selectedRoute is null) return "";

            originName = selectedRoute?.ClientPlaceOfLoadingEntity?.Name ?? "";
            destinyName = selectedRoute?.ClientPlaceOfDischargeEntity?.Name ?? "";

            return $"{originName} - {destinyName}";
        }
    }

    
}
