/*
 * Holds the order-editing helpers, the invoice rebuild used when an order is reopened, and the
 * order read endpoints. UpdateOrderServices and UpdateOrderTeams change a loaded TbOrder's child
 * collections in memory and never call SaveAll, so the caller must save afterwards. They number
 * new rows from the current table-wide maximum code. UpdateInvoiceForReOpenOrder saves in stages:
 * it updates the active invoice, deletes and re-adds its service rows, then hands off to
 * CalculateAndUpdateInvoiceTotals. Get, GetAfterSale and GetOrdersByReview share one pipeline:
 * filter the query, order it, project it to a DTO with AutoMapper, then page it.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Core.Common;
using Core.Common.Dto;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Interfaces.Common;
using LinqKit;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {
        #region PublicFunctions

        /// <summary>
        /// Brings the order's service rows in line with the DTO list. A DTO with code 0 is added, a
        /// DTO with a matching code is overwritten, and any existing row whose code is missing from
        /// the list is removed. Price is stored as the line total, unit price times quantity,
        /// rounded to 2 places. For example, Price 10.125 with Quantity 2 gives 20.25. A null
        /// quantity counts as 1.
        /// </summary>
        private void UpdateOrderServices(TbOrder existingOrder, List<OrderServiceEditDto> services)
        {
            // A null or empty list returns before the removal step, so all existing services stay
            // as they are. An empty list therefore cannot clear an order's services.
            if (services == null || !services.Any())
            {
                return;
            }

            // The snapshot is taken before any additions. New rows get non-zero codes but are not
            // in this list, so the removal pass below cannot drop them.
            var existingServices = existingOrder.TbOrderServices.ToList();
            // The maximum is taken over every order service row, not only this order's rows. An
            // empty table gives null, which becomes 0, so the first code handed out is 1.
            var maxServiceCode = _commonUOW.OrderServiceRepo.Max(a => (int?)a.OrderServiceCode) ?? 0;

            foreach (var serviceDto in services)
            {
                // Code 0 marks a service the client has just added.
                if (serviceDto.OrderServiceCode == 0)
                {
                    // new service
                    var newService = new TbOrderService
                    {
                        OrderServiceCode = maxServiceCode + 1,
                        OrderCode = existingOrder.OrderCode,
                        ServiceCode = serviceDto.ServiceCode,
                        Quantity = serviceDto.Quantity ?? 1,
                        Price = Math.Round(serviceDto.Price * (serviceDto.Quantity ?? 1), 2),
                        Notes = string.IsNullOrEmpty(serviceDto.Notes) ? string.Empty : serviceDto.Notes
                    };
                    existingOrder.TbOrderServices.Add(newService);
                    // Codes go up once per new row. With a maximum of 40, two new DTOs get codes
                    // 41 and 42.
                    maxServiceCode++;
                }
                else
                {
                    // update service
                    var service = existingServices.FirstOrDefault(s => s.OrderServiceCode == serviceDto.OrderServiceCode);
                    // A DTO whose non-zero code matches none of this order's rows is ignored
                    // without error.
                    if (service is not null)
                    {
                        service.ServiceCode = serviceDto.ServiceCode;
                        service.Quantity = serviceDto.Quantity ?? 1;
                        service.Price = Math.Round(serviceDto.Price * (serviceDto.Quantity ?? 1), 2);
                        service.Notes = string.IsNullOrEmpty(serviceDto.Notes) ? string.Empty : serviceDto.Notes;
                    }
                }
            }

            // Remove deleted services
            var servicesToRemove = existingServices
                .Where(s => !services.Any(dto => s.OrderServiceCode == dto.OrderServiceCode && dto.OrderServiceCode > 0))
                .ToList();

            // A row survives only if some DTO carries its code and that code is positive. With
            // existing codes 5, 6 and 7 and DTO codes 5 and 0, rows 6 and 7 are removed from the
            // collection.
            foreach (var service in servicesToRemove)
            {
                existingOrder.TbOrderServices.Remove(service);
            }
        }

        /// <summary>
        /// Deletes every team row stored for this order, together with the employee rows under each
        /// team. It then gives a code to each in-memory team whose code is 0. Only a null list ends
        /// the method early.
        /// </summary>
        private void UpdateOrderTeams(TbOrder existingOrder, List<OrderTeamEditDto> teams)
        {
            if (teams == null)
            {
                return;
            }


            // The in-memory teams are copied before the database deletions below, so the numbering
            // loop still walks the collection as it was loaded.
            var existingTeams = existingOrder.TbOrderTeams.ToList();
            var existingDbTeams = _commonUOW.OrderTeamRepo
                                  .GetAll(a => a.OrderCode == existingOrder.OrderCode)
                                  .ToList();

            if (existingDbTeams.Any())
            {
                // Employee rows are deleted before their teams, so no employee row is left
                // pointing at a team that is being removed.
                foreach (var removeTeam in existingDbTeams)
                {
                    var removeOrderTeamEmployee = _commonUOW.OrderTeamEmployeeRepo
                                 .GetAll(a => a.OrderTeamCode == removeTeam.OrderTeamCode)
                                 .ToList();

                    if (removeOrderTeamEmployee.Any())
                    {
                        _commonUOW.OrderTeamEmployeeRepo.DeleteRange(removeOrderTeamEmployee);
                    }
                }

                _commonUOW.OrderTeamRepo.DeleteRange(existingDbTeams);
            }


            // Team codes come from the table-wide maximum. With a maximum of 12, two unnumbered
            // teams become 13 and 14, and both are stamped with this order's code.
            var maxTeamCode = _commonUOW.OrderTeamRepo.Max(a => (int?)a.OrderTeamCode) ?? 0;

            foreach (var team in existingTeams)
            {
                // Teams that already have a non-zero code keep it.
                if (team.OrderTeamCode == 0)
                {
                    team.OrderTeamCode = maxTeamCode + 1;
                    team.OrderCode = existingOrder.OrderCode;
                    maxTeamCode++;
                }
            }
        }


        /// <summary>
        /// Rebuilds the order's active invoice when the order is reopened. The method sets IsFinish
        /// on the order and loads the first non-cancelled invoice for the order, throwing if there
        /// is none. It copies the order's discounts onto that invoice and re-stamps CreatedDate and
        /// CreatedBy with the current time and user. Then it replaces the invoice service rows with
        /// copies of the order's services and recomputes the totals. Each stage is saved before the
        /// next one begins.
        /// </summary>
        private TbInvoice UpdateInvoiceForReOpenOrder(TbOrder order)
        {
            order.IsFinish = true;
            var invoice = _commonUOW.InvoiceRepo
                .GetById(i => i.OrderCode == order.OrderCode && !i.IsCancel);

            if (invoice == null)
                throw new InvalidOperationException($"No existing invoice found for OrderCode: {order.OrderCode}");

            invoice.Notes = $"Updated invoice for order #{order.OrderCode}";
            invoice.Discount = order.DiscountAmount;
            invoice.DiscountAdd = order.DiscountAmountAdd;
            invoice.CreatedDate = _clockService.Now;
            // Id is nullable, and .Value throws InvalidOperationException when no user id is
            // present.
            invoice.CreatedBy = _currentUser.Id.Value;
            _commonUOW.InvoiceRepo.Update(invoice);
            // Saving here persists the header changes before the service rows are touched.
            _commonUOW.SaveAll();

            // 3. Delete old invoice services
            var oldInvoiceServices = _commonUOW.InvoiceServiceRepo
                .GetAll(s => s.OrderCode == order.OrderCode)
                .ToList();

            // Old invoice service rows are matched by OrderCode rather than by invoice code, so
            // every invoice service row for this order is deleted.
            foreach (var service in oldInvoiceServices)
            {
                _commonUOW.InvoiceServiceRepo.Delete(service);
            }

            // Deletions are saved before the maximum code is read, so that read only sees rows
            // that are still there.
            _commonUOW.SaveAll();

            // 4. Add new invoice services
            var maxInvoiceServiceCode = _commonUOW.InvoiceServiceRepo.Max(a => (int?)a.InvoiceServiceCode) ?? 0;
            var newInvoiceServices = new List<TbInvoiceService>();

            foreach (var orderService in order.TbOrderServices)
            {
                // Codes are pre-incremented from the maximum. With a maximum of 100 and three
                // order services, the new codes are 101, 102 and 103. Price is copied as is; it is
                // already the quantity-multiplied line total, and quantity itself is not carried
                // over.
                newInvoiceServices.Add(new TbInvoiceService
                {
                    InvoiceServiceCode = ++maxInvoiceServiceCode,
                    OrderCode = order.OrderCode,
                    ServiceCode = orderService.ServiceCode,
                    Price = orderService.Price,
                    Notes = orderService.Notes
                });
            }

            _commonUOW.InvoiceServiceRepo.AddRange(newInvoiceServices);
            // New rows must be saved before the totals step, because it re-reads invoice services
            // from the repository.
            _commonUOW.SaveAll();

            // 5. Calculate totals
            CalculateAndUpdateInvoiceTotals(invoice.InvoiceCode);

            // Returns the invoice whose header fields were set above.
            return invoice;
        }


        /// <summary>
        /// Works out the invoice figures from its saved service rows. Total is stored after both
        /// discounts, tax is 15% of that, and Net adds the tax. For example, services of 200 and
        /// 100 with Discount 20 and DiscountAdd 10 give Total 270, Tax 40.5 and Net 310.5. If the
        /// discounts are larger than the service sum, the figures come out negative.
        /// </summary>
        private void CalculateAndUpdateInvoiceTotals(int invoiceCode)
        {
            var invoice = _commonUOW.InvoiceRepo.GetById(invoiceCode);
            // An unknown invoice code returns quietly and changes nothing.
            if (invoice == null)
                return;

            // Get all invoice services for this order
            var invoiceServices = _commonUOW.InvoiceServiceRepo
                .GetAll(s => s.OrderCode == invoice.OrderCode)
                .ToList();

            // Sum gives 0 when there are no rows, so total.Value below has a value.
            decimal? total = invoiceServices.Sum(s => s.Price);

            decimal discount = invoice.Discount ?? 0;
            decimal discountAdd = invoice.DiscountAdd ?? 0;

            decimal totalAfterDiscount = total.Value - discount - discountAdd;
            // The 15% rate is applied after discounts, not to the gross amount.
            decimal tax = totalAfterDiscount * 0.15m;
            decimal net = totalAfterDiscount + tax;

            invoice.Total = totalAfterDiscount;
            invoice.Tax = tax;
            invoice.Net = net;

            _commonUOW.InvoiceRepo.Update(invoice);
            _commonUOW.SaveAll();
        }



        /// <summary>
        /// Sets the team status and its notes on an order, stamps the audit fields and saves. An
        /// unknown order code returns a 400 error.
        /// </summary>
        public virtual async Task<GeneralResponse> ChangeTeamStatus(ChangeTeamStatusDto entityEdit)
        {
            var entityExist = await _commonUOW.OrderRepo.GetByIdAsync(entityEdit.OrderCode);

            if (entityExist is null)
            {
                return _responseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            entityExist.TeamStatus = entityEdit.TeamStatus;
            entityExist.TeamStatusNotes = entityEdit.TeamStatusNotes;
            LogRowEdit(ref entityExist);
            _commonUOW.OrderRepo.Update(entityExist);
            await _commonUOW.OrderRepo.SaveAllAsync();

            return _responseMessageService.SuccessMessage(null, "", 200);
        }

        /// <summary>
        /// Stamps the current time and user as the last editor. UpdatedBy takes the nullable user
        /// id as it is.
        /// </summary>
        protected void LogRowEdit(ref TbOrder entity)
        {
            entity.UpdatedDate = _clockService.Now;
            entity.UpdatedBy = _currentUser.Id;
        }

        /// <summary>
        /// Filter and Sort receive the query by ref and replace it with a narrowed, ordered
        /// version. ProjectTo then maps into OrderDetailDto inside the query, so paging runs
        /// against the projected query with the requested page number and size.
        /// </summary>
        public virtual async Task<GeneralResponsePagination> Get(OrderParam paginationParam)
        {
            var queryResult = _commonUOW.OrderDetailRepo.GetAll();
            Filter(ref queryResult, paginationParam);
            Sort(ref queryResult, paginationParam);
            var queryResultToMap = _mapper.ProjectTo<OrderDetailDto>(queryResult);
            var pagedAndSortedList = await PagedList<OrderDetailDto>.CreateAsync(queryResultToMap, paginationParam.PageNumber, paginationParam.PageSize);
            return _responseMessageService.SuccessMessagePagination(pagedAndSortedList, pagedAndSortedList.TotalItems, "DataFound", 200);
        }

        /// <summary>
        /// Loads one order with its related collections and returns a single anonymous object that
        /// flattens them. AsSplitQuery makes EF Core run a separate SQL query per included
        /// collection rather than one large join. An unknown code returns a 404 error.
        /// </summary>
        public async Task<GeneralResponse> GetOrderDetailsAsync(int orderCode)
        {
            var order = await _commonUOW.OrderRepo.GetAll()
                .Where(o => o.OrderCode == orderCode)
                .Include(o => o.TbOrderServices).ThenInclude(os => os.ServiceCodeNavigation)
                .Include(o => o.TbOrderAttachments)
                .Include(o => o.TbOrderEquipments).ThenInclude(oe => oe.EquipmentCodeNavigation)
                .Include(o => o.CityCodeNavigation).ThenInclude(c => c.TbDistricts).ThenInclude(d => d.TbFeesDistricts)
                .Include(o => o.TbOrderTeams).ThenInclude(t => t.TbOrderTeamEmployees)
                .Include(o => o.TbOrderPartProducts).ThenInclude(opp => opp.OrderEquipment)
                .Include(a => a.TbPartProducts)
                .Include(o => o.TbInvoices)
                .Include(o => o.TbInvoiceServices)
                .Include(o => o.TbOrderReviews)
                .Include(o => o.TbOrderAssignLogs)
                .Include(o => o.TbOrderReOpenLogs)
                .Include(o => o.AgentCodeNavigation)
                .AsSplitQuery()
                .FirstOrDefaultAsync();


            if (order == null)
                return _responseMessageService.ErrorMessage(_localizer["notfound"], 404);

            // DistrictFees keeps, for each district in the order's city, the fee rows that match
            // the order's fee type and have a positive fee for the order's unit. Car uses CarFees,
            // Van uses VanhFees, and any other unit uses TruckFees. So for a Van order, a row with
            // VanhFees 0 is dropped. InvoiceServices is returned only when a non-cancelled invoice
            // exists, and every rating field comes from the first review.
            var result = new
            {
                order.OrderCode,
                order.InvoiceNotes,

                order.OrderNumber,
                order.OrderDate,
                order.GateNumber,
                order.HallNumber,
                order.FloorNumber,
                order.CreatedDate,
                order.PostCode,
                order.CityCode,
                CityName = order.CityCodeNavigation.CityName,
                order.Longitude,
                order.Latitude,
                order.CreatedBy,
                order.PaymentMethod,
                order.SecondReOpenNotes,
                order.PartProdInData,
                order.Notes,
                order.InvoiceNumber,
                order.BusinessRegisterNumber,
                order.LastScheduleDate,
                order.BusinessName,
                order.TypeOrder,
                order.FullContact,
                order.SpecialServices,
                order.SpecialCommission,
                order.DistrictCode,
                order.AgentCodeNavigation?.AgentName,
                order.AgentCodeNavigation?.AgentCompanyName,
                order.DistrictAddressNotes,
                order.OfficeStatus,
                order.WorkEmail,
                order.WorkPhone,
                order.WorkCellPhone,
                order.ManagerName,
                order.PromotionEmail,
                order.PartProduct,
                order.PartProdOutData,
                order.TbUnit,
                order.IsReviewed,
                order.ReviewNotes,
                order.AfterSaleDate,
                order.AfterSalePostcode,
                order.AfterSaleDistrictCode,
                order.AfterSaleNotes,
                order.TbOrderServices,
                DistrictFees = order.CityCodeNavigation.TbDistricts.Select(d => new
                {
                    d.DistrictCode,
                    d.DistrictName,
                    Fees = d.TbFeesDistricts.Where(f => f.FeesTypeCode == order.FeesTypeCode && (order.TbUnit == (short)UnitEnum.Car ? f.CarFees : order.TbUnit == (short)UnitEnum.Van ? f.VanhFees : f.TruckFees) > 0)
                }),
                order.TbOrderAttachments,
                order.TbOrderEquipments,
                TbOrderPartProducts = order.TbOrderPartProducts.Select(a =>
                {
                    // Part names come from the order's loaded part products. The Arabic name is
                    // preferred, then the English name, and the result is null when no matching
                    // part is loaded.
                    var part = order.TbPartProducts.FirstOrDefault(pp => pp.PartProdCode == a.PartProdCode);

                    return new
                    {
                        a.OrderPartProdCode,
                        a.OrderCode,
                        a.PartProdCode,
                        PartProdName = part != null ? part.PartProdNameAr ?? part.PartProdNameEn : null,
                        a.RefundDate,
                        a.RefundNotes,

                        a.OrderEquipment
                    };
                }),
                InvoiceData = order.TbInvoices.FirstOrDefault(a => !a.IsCancel),
                InvoiceServices = order.TbInvoices.FirstOrDefault(a => !a.IsCancel) != null
                                  ? order.TbInvoiceServices
                                  : null,
                order.OrderState,
                order.AgentCode,
                order.ContactName,
                order.TeamStatus,
                order.IsFree,
                order.IsUrgent,
                order.IsAssign,
                order.IsReopen,
                order.IsCancel,
                order.IsConfirmed,
                order.IsFinish,
                order.TeamStatusNotes,
                order.CarFees,
                order.VanhFees,
                order.TruckFees,
                order.Fees,
                AssignCount = order.TbOrderAssignLogs.Count,
                ReOpenCount = order.TbOrderReOpenLogs.Count,
                RateComment = order.TbOrderReviews.FirstOrDefault() != null ? order.TbOrderReviews.FirstOrDefault().RateComment : null,
                ServiceRate = order.TbOrderReviews.FirstOrDefault() != null ? order.TbOrderReviews.FirstOrDefault().ServiceRate : null,
                OfficeRate = order.TbOrderReviews.FirstOrDefault() != null ? order.TbOrderReviews.FirstOrDefault().OfficeRate : null,
                MaintainRate = order.TbOrderReviews.FirstOrDefault() != null ? order.TbOrderReviews.FirstOrDefault().MaintainRate : null,
                TimingRate = order.TbOrderReviews.FirstOrDefault() != null ? order.TbOrderReviews.FirstOrDefault().TimingRate : null,
                SiteVisitTime = order.TbOrderReviews.FirstOrDefault() != null ? order.TbOrderReviews.FirstOrDefault().SiteVisitTime : null,


                order.TbOrderTeams,
                CancelReason = order.CancelReasonCode,
            };

            return _responseMessageService.SuccessMessage(result, "", 200);
        }

        /// <summary>
        /// Returns the order's lifecycle dates and flags. Each "By" field resolves a user code to a
        /// name with its own repository lookup, six in all, and an unknown user gives an empty
        /// string. An unknown order returns a 400 error.
        /// </summary>
        public async Task<GeneralResponse> GetOrderTimeline(int id)
        {
            var order = await _commonUOW.OrderRepo.GetByIdAsync(o => o.OrderCode == id);

            if (order == null)
                return _responseMessageService.ErrorMessage(_localizer["notfound"], 400);

            var result = new
            {
                CreatedDate = order.CreatedDate,
                CreatedBy = _commonUOW.UserRepo.GetById(c => c.UserCode == order.CreatedBy)?.Name ?? "",
                UpdatedDate = order.UpdatedDate,
                UpdatedBy = _commonUOW.UserRepo.GetById(c => c.UserCode == order.UpdatedBy)?.Name ?? "",
                ReopenDate = order.ReopenDate,
                ReopenBy = _commonUOW.UserRepo.GetById(c => c.UserCode == order.ReopenBy)?.Name ?? "",
                AssignDate = order.AssignDate,
                AssignBy = _commonUOW.UserRepo.GetById(c => c.UserCode == order.AssignBy)?.Name ?? "",
                CancelDate = order.CancelDate,
                CancelBy = _commonUOW.UserRepo.GetById(c => c.UserCode == order.CancelBy)?.Name ?? "",
                FinishDate = order.FinishDate,
                FinishBy = _commonUOW.UserRepo.GetById(c => c.UserCode == order.FinishBy)?.Name ?? "",
                ConfirmedDate = order.ConfirmedDate,
                ConfirmedBy = _commonUOW.UserRepo.GetById(c => c.UserCode == order.ConfirmedBy)?.Name ?? "",
                order.IsUrgent,
                order.IsAssign,
                order.IsCancel,
                order.IsReopen,
                order.ReopenNotes,
                order.IsFree,
                order.IsConfirmed,
                order.IsReview,
            };

            return _responseMessageService.SuccessMessage(result, "", 200);
        }

        /// <summary>
        /// Uses the same filter, sort and paging pipeline as Get, but projects into
        /// OrderDetailAfterSaleDto.
        /// </summary>
        public async Task<GeneralResponsePagination> GetAfterSale(OrderParam paginationParam)
        {
            var queryResult = _commonUOW.OrderDetailRepo.GetAll();
            Filter(ref queryResult, paginationParam);
            Sort(ref queryResult, paginationParam);
            var queryResultToMap = _mapper.ProjectTo<OrderDetailAfterSaleDto>(queryResult);
            var pagedAndSortedList = await PagedList<OrderDetailAfterSaleDto>.CreateAsync(queryResultToMap, paginationParam.PageNumber, paginationParam.PageSize);
            return _responseMessageService.SuccessMessagePagination(pagedAndSortedList, pagedAndSortedList.TotalItems, "DataFound", 200);
        }

        /// <summary>
        /// Eager-loads reviews, city and agent. After FilterOrdersByReview, results are always
        /// ordered by CreatedDate ascending; the shared Sort step is not used here.
        /// </summary>
        public virtual async Task<GeneralResponsePagination> GetOrdersByReview(ReviewFilterParam reviewFilterParam)
        {
            var queryResult = _commonUOW.OrderRepo.GetAll(v => v.TbOrderReviews, c => c.CityCodeNavigation, a => a.AgentCodeNavigation);
            FilterOrdersByReview(ref queryResult, reviewFilterParam);
            queryResult = queryResult.OrderBy(order => order.CreatedDate);
            var queryResultToMap = _mapper.ProjectTo<OrderDto>(queryResult);
            var pagedAndSortedList = await PagedList<OrderDto>.CreateAsync(queryResultToMap, reviewFilterParam.PageNumber, reviewFilterParam.PageSize);
            return _responseMessageService.SuccessMessagePagination(pagedAndSortedList, pagedAndSortedList.TotalItems, "DataFound", 200);
        }

        /// <summary>
        /// Adds one to the pending order's call counter, sets the call date to now, saves, and
        /// returns the updated entity.
        /// </summary>
        public virtual async Task<GeneralResponse> UpdateCallCounterAsync(int pendingCode)
        {
            var pendingOrder = await _commonUOW
                .PendingRepo
                .GetByIdAsync(o => o.PendingCode == pendingCode);

            pendingOrder.CallCounter += 1;
            pendingOrder.CallDate = _clockService.Now;
            _commonUOW.PendingRepo.Update(pendingOrder);
            await _commonUOW.PendingRepo.SaveAllAsync();
            return _responseMessageService.SuccessMessage(pendingOrder, "", 200);
        }

        /// <summary>
        /// Builds the dashboard data. Filtered orders are grouped by city and state, and the groups
        /// are turned into totals per state and a per-city breakdown. Team data for all cities is
        /// added alongside.
        /// </summary>
        public async Task<GeneralResponse> GetCityWithOrdersAndTeamsAsync(OrderFilterParams filterParams)
        {
            var queryResult = _commonUOW.OrderRepo.GetAll(
                a => a.TbOrderTeams,
                c => c.CityCodeNavigation.TbOrderTeamCities,
                f => f.TbFeesOffers,
                e => e.OrderTeamCodeNavigation.TbOrderTeamEmployees);
            // Both filters narrow the same query in place, one after the other, before grouping.
            BaseFilterOrderWithOutDistrict(ref queryResult, filterParams);
            FilterOrderDashboardWithOutCity(ref queryResult, filterParams);

            var queryCityGroups = queryResult
                .GroupBy(o => new { o.CityCode, o.CityCodeNavigation.CityName, o.OrderState });

            // Group orders by OrderState inside the query
            var currentResult = await queryCityGroups.ToListAsync();

            // Counts are summed from the grouped rows. For example, groups of city 1 Open 3, city
            // 1 Finish 2 and city 2 Open 4 give TotalOrders 9, OpenOrders 7 and FinishedOrders 2.
            // When there are no groups, SummaryData is null rather than a set of zeros.
            var summaryData = currentResult.Any()
                ? new
                {
                    TotalOrders = currentResult.Sum(a => a.Count()),
                    OpenOrders = currentResult.Where(a => a.Key.OrderState == OrderStateEnum.Open).Sum(a => a.Count()),
                    AssignedOrders = currentResult.Where(a => a.Key.OrderState == OrderStateEnum.Assing).Sum(a => a.Count()),
                    FinishedOrders = currentResult.Where(a => a.Key.OrderState == OrderStateEnum.Finish).Sum(a => a.Count()),
                    ReviewedOrders = currentResult.Where(a => a.Key.OrderState == OrderStateEnum.Reviewed).Sum(a => a.Count()),
                    AfterSaleOrders = currentResult.Where(a => a.Key.OrderState == OrderStateEnum.AfterSale).Sum(a => a.Count()),
                    ConfirmedOrders = currentResult.Where(a => a.Key.OrderState == OrderStateEnum.Confirmed).Sum(a => a.Count()),
                    ReOpenOrders = currentResult.Where(a => a.Key.OrderState == OrderStateEnum.ReOpen).Sum(a => a.Count()),
                    CanceledOrders = currentResult.Where(a => a.Key.OrderState == OrderStateEnum.Cancel).Sum(a => a.Count())
                }
                : null;


            // Produces one entry per city and state pair, each with the number of orders in that
            // group.
            var cityDataMapped = currentResult.Select(g => new
            {
                g.Key.CityCode,
                g.Key.CityName,
                g.Key.OrderState,
                NumberOfOrder = g.Count()
            });

            // This city query does not use filterParams, so TeamData covers every city.
            var queryCityTeam = _commonUOW.CityRepo.GetAll(c => c.TbOrderTeamCities);
            dynamic teamDataMapped = await _mapper
                .ProjectTo<ExpandoObject>(queryCityTeam)
                .ToListAsync();



            // Combine team and order data manually
            var finalResult = new
            {
                SummaryData = summaryData,
                CityData = cityDataMapped,
                TeamData = teamDataMapped
            };
            return _responseMessageService.SuccessMessage(finalResult, "", 200);
        }



        /// <summary>
        /// Returns up to ten orders that are not in the Open state, newest code first. Take is
        /// applied to the projected query, so the limit is part of the database query.
        /// </summary>
        public async Task<GeneralResponse> OrderLookUp()
        {
            var numberAndId =
                _mapper.ProjectTo<OrderLookUpDto>(
                    _commonUOW.OrderRepo.GetAll().Where(e => e.OrderState != OrderStateEnum.Open).OrderByDescending(o => o.OrderCode)
                ).Take(10).ToList();
            return _responseMessageService.SuccessMessage(numberAndId, "DataFound", 200);
        }


        /// <summary>
        /// Lists the active, non-deleted districts of a city as code and name pairs. A city with no
        /// such districts returns an empty list with status 200.
        /// </summary>
        public virtual GeneralResponse GetDistrictByCity(int cityCode)
        {
            var data =
                _commonUOW.DistrictRepo.GetAll(e => e.IsDeleted == false && e.IsActive == true && e.CityCode == cityCode)
                    .Select(e => new BaseCodeListDto { Code = e.DistrictCode, Name = e.DistrictName }).ToList();
            return _responseMessageService.SuccessMessage(data, "", 200);
        }


        #endregion
    }
}
