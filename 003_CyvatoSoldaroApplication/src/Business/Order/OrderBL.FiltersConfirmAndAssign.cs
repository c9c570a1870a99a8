/*
 * Narrows, sorts and stamps orders and changes their confirmation and assignment state. Each
 * filter method takes an IQueryable by ref and replaces it with a narrowed query, so several can
 * be applied in turn to one query and the database does the filtering; Sort then orders the result
 * of Filter. The LogRowRegister and LogRowEdit overloads stamp creation and update fields from the
 * injected clock and current user. SureOrder, AssignOrder and their reverses each load one order
 * by code, change its flags, stamp the update and save through the shared unit of work.
 * GetChartLookup counts today's orders for two agent channels.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using LinqKit;
using Cyvato.Soldaro.Core.Common;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Exceptions;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using MethodTimer;
using static Application.IBusiness.Common.IGeneralResponseMessageService;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Globalization;
using Application.IBusiness.Common;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {
        /// <summary>
        /// Keeps orders finished within the date range, both days included, and in the city and
        /// team when given. The LinqKit starter created with true matches every row until a
        /// condition is added, and its And updates the starter itself, so the unassigned And calls
        /// below still take effect.
        /// </summary>
        private void OrderFilter(ref IQueryable<TbOrder> entities, OrderStatisticFilterParams filterParams)
        {
            var predicate = PredicateBuilder.New<TbOrder>(true);
            predicate.And(order => order.FinishDate.Value.Date >= filterParams.DateFrom.Date && order.FinishDate.Value.Date <= filterParams.DateTo.Date);

            // City and team are optional; a null code adds no condition rather than matching
            // orders with no city or team.
            if (filterParams.CityCode.HasValue)
            {
                predicate.And(o => o.CityCode == filterParams.CityCode);
            }
            if (filterParams.TeamCode.HasValue)
            {
                predicate.And(o => o.TeamCode == filterParams.TeamCode);
            }
            entities = entities.Where(predicate);

        }

        /// <summary>
        /// Keeps the orders visited within the date range, both days included, and in the city
        /// when one is given; districts are not filtered.
        /// </summary>
        private void BaseFilterOrderWithOutDistrict(ref IQueryable<TbOrder> entities, OrderFilterParams filterParams)
        {
            entities = entities.Where(o => o.VisitDate.Date >= filterParams.DateFrom.Date && o.VisitDate.Date <= filterParams.DateTo.Date
                                           && (!filterParams.CityId.HasValue || o.CityCode == filterParams.CityId));
        }

        /// <summary>
        /// Keeps the orders of the team when one is given; the city is left to the base filter.
        /// </summary>
        private void FilterOrderDashboardWithOutCity(ref IQueryable<TbOrder> entities, OrderFilterParams filterParams)
        {
            // An order linked to several teams matches when any one of its team links has the
            // code.
            if (filterParams.TeamId.HasValue)
                entities = entities.Where(o => o.TbOrderTeams.Any(t => t.TeamCode == filterParams.TeamId));
        }

        /// <summary>
        /// Keeps orders whose reviews match an answer to one question, fall in a creation date
        /// range, or both. Each part is a separate Any over the reviews, so one review may satisfy
        /// the answer and a different review the date range.
        /// </summary>
        private void FilterOrdersByReview(ref IQueryable<TbOrder> entities, ReviewFilterParam reviewFilterParam)
        {
            var predicate = PredicateBuilder.New<TbOrder>(true);
            // The answer test needs both the question and the answer; either alone is ignored.
            // Both sides are trimmed and lowered before comparing, so an answer of ' Yes ' matches
            // a stored 'yes'.
            if (reviewFilterParam.ReviewQuestion is not null && reviewFilterParam.ReviewAnswer is not null)
            {
                var reviewAnswer = reviewFilterParam.ReviewAnswer.ToString().Trim().ToLower();
                // A question type other than Q1 to Q4 falls to the discard arm and leaves the
                // predicate unchanged.
                predicate = reviewFilterParam.ReviewQuestion switch
                {
                    QuestionType.Q1 => predicate.And(order => order.TbOrderReviews.Any(review => review.Q1.Trim().ToLower() == reviewAnswer)),
                    QuestionType.Q2 => predicate.And(order => order.TbOrderReviews.Any(review => review.Q2.Trim().ToLower() == reviewAnswer)),
                    QuestionType.Q3 => predicate.And(order => order.TbOrderReviews.Any(review => review.Q3.Trim().ToLower() == reviewAnswer)),
                    QuestionType.Q4 => predicate.And(order => order.TbOrderReviews.Any(review => review.Q4.Trim().ToLower() == reviewAnswer)),
                    _ => predicate
                };
            }

            // Either end of the review date range may be given alone, and a missing end stays
            // open. Only the date part is compared, so a review created late on the last day still
            // matches.
            if (reviewFilterParam.ReviewCreationDateFrom is not null || reviewFilterParam.ReviewCreationDateTo is not null)
            {
                var reviewDateFrom = reviewFilterParam.ReviewCreationDateFrom?.Date;
                var reviewDateTo = reviewFilterParam.ReviewCreationDateTo?.Date;
                predicate = predicate.And(order =>
                    order.TbOrderReviews.Any(review =>
                        (!reviewDateFrom.HasValue || review.CreatedDate.Date >= reviewDateFrom) && (!reviewDateTo.HasValue || review.CreatedDate.Date <= reviewDateTo))
                    );
            }

            entities = entities.Where(predicate);
        }

        /// <summary>
        /// Builds one predicate over the order view from every filled-in field of the parameters
        /// and applies it once. Text fields use Contains and so match partial values; codes and ids
        /// need an exact match.
        /// </summary>
        private void Filter(ref IQueryable<OrderDetailVM> entities, OrderParam paginationParam)
        {
            var predicate = PredicateBuilder.New<OrderDetailVM>(true);

            // A date range applies only when both ends are set; a single end is ignored. Both
            // sides are compared on the date only, so every time on the last day is included.
            if (paginationParam.VisitDateFrom is not null && paginationParam.VisitDateTo is not null)
            {
                predicate.And(task => task.VisitDate.Date >= paginationParam.VisitDateFrom.Value.Date
                                                                & task.VisitDate.Date <= paginationParam.VisitDateTo.Value.Date
                                                                     );
            }

            if (paginationParam.FinishedDateFrom is not null && paginationParam.FinishedDateTo is not null)
            {
                predicate.And(task => task.FinishDate.Value.Date >= paginationParam.FinishedDateFrom.Value.Date
                                                                & task.FinishDate.Value.Date <= paginationParam.FinishedDateTo.Value.Date
                                                                     );
            }

            // Zero is treated like no code, so OrderCode 0 returns all orders.
            if (paginationParam.OrderCode is not null && paginationParam.OrderCode != default(int))
            {
                predicate.And(o => o.OrderCode == paginationParam.OrderCode);
            }

            // Text filters are substring matches, so TeamName 'A' keeps every order whose team
            // names contain 'A'.
            if (!string.IsNullOrEmpty(paginationParam.TeamName))
            {
                predicate.And(o => o.TeamNames.Contains(paginationParam.TeamName));
            }
            if (!string.IsNullOrEmpty(paginationParam.PaymentTypeName))
            {
                predicate.And(o => o.PaymentTypeName.Contains(paginationParam.PaymentTypeName));
            }
            if (!string.IsNullOrEmpty(paginationParam.CreationUser))
            {
                predicate.And(o => o.CreationUser.Contains(paginationParam.CreationUser));
            }
            if (!string.IsNullOrEmpty(paginationParam.CityName))
            {
                predicate.And(o => o.CityName.Contains(paginationParam.CityName));
            }
            if (!string.IsNullOrEmpty(paginationParam.AssignTo))
            {
                predicate.And(o => o.AssignUser.Contains(paginationParam.AssignTo));
            }
            if (!string.IsNullOrEmpty(paginationParam.WorkTimes))
            {
                predicate.And(o => o.WorkTimes.Contains(paginationParam.WorkTimes));
            }
            if (!string.IsNullOrEmpty(paginationParam.ChannelName))
            {
                predicate.And(o => o.ChannelName.Contains(paginationParam.ChannelName));
            }
            if (!string.IsNullOrEmpty(paginationParam.AgentName))
            {
                predicate.And(o => o.AgentName.Contains(paginationParam.AgentName));
            }
            if (!string.IsNullOrEmpty(paginationParam.Mobile))
            {
                predicate.And(o => o.Mobile.Contains(paginationParam.Mobile));
            }
            if (!string.IsNullOrEmpty(paginationParam.ServiceName))
            {
                predicate.And(o => o.ServicesName.Contains(paginationParam.ServiceName));
            }

            // Codes of zero or below are treated as not given.
            if (paginationParam.ChannelCode is not null && paginationParam.ChannelCode > 0)
            {
                predicate.And(o => o.ChannelCode == paginationParam.ChannelCode);
            }
            if (paginationParam.CityCode is not null && paginationParam.CityCode > 0)
            {
                predicate.And(o => o.CityCode == paginationParam.CityCode);
            }
            if (paginationParam.DistrictId is not null && paginationParam.DistrictId > 0)
            {
                predicate.And(o => o.DistrictCode == paginationParam.DistrictId);
            }
            // CreatedBy has no range check, so any non-null id, zero included, narrows by creator.
            if (paginationParam.CreatedBy is not null)
            {

                predicate.And(o => o.CreatedBy == paginationParam.CreatedBy);
            }
            if (paginationParam.CreationDateFrom is not null && paginationParam.CreationDateTo is not null)
            {
                predicate.And(task => task.CreatedDate.Date >= paginationParam.CreationDateFrom.Value.Date &&
                                                                task.CreatedDate.Date <= paginationParam.CreationDateTo.Value.Date
                                                                     );
            }
            // Most statuses are matched by a combination of flags, not one flag. For example, a
            // confirmed and assigned order fails IsConfirmed, which needs it unassigned, but
            // matches IsAssign unless cancelled, finished or reopened. IsReview, IsFree and
            // IsCancel test their single flag only, so a cancelled order that is also under review
            // matches both. A status not listed adds nothing.
            if (paginationParam.StatusFilter is not null)
            {
                switch (paginationParam.StatusFilter.Value)
                {
                    case OrderStatus.IsReview:
                        predicate.And(o => o.IsReview);
                        break;
                    case OrderStatus.IsConfirmed:
                        predicate.And(a =>
                                   !a.IsAssign &&
                                   !a.IsCancel &&
                                   !a.IsFinish &&
                                   !a.IsReopen &&
                                   a.IsConfirmed);
                        break;
                    case OrderStatus.IsFree:
                        predicate.And(o => o.IsFree);
                        break;
                    case OrderStatus.IsReopen:
                        predicate.And(a =>
                                   a.IsAssign &&
                                   !a.IsCancel &&
                                   !a.IsFinish &&
                                   a.IsReopen);
                        break;
                    case OrderStatus.IsFinish:
                        predicate.And(a =>
                                   a.IsAssign &&
                                   !a.IsCancel &&
                                   a.IsFinish &&
                                   !a.IsReopen);
                        break;
                    case OrderStatus.IsCancel:
                        predicate.And(a => a.IsCancel);
                        break;
                    case OrderStatus.IsAssign:
                        predicate.And(a =>
                                   a.IsAssign &&
                                   !a.IsCancel &&
                                   !a.IsFinish &&
                                   !a.IsReopen);
                        break;
                    case OrderStatus.IsUrgent:
                        predicate.And(a =>
                                   !a.IsAssign &&
                                   !a.IsCancel &&
                                   !a.IsFinish &&
                                   !a.IsReopen &&
                                   a.IsUrgent);
                        break;
                    // New means no lifecycle flag is set and the order is unconfirmed; SureOrder
                    // moves such an order to IsConfirmed.
                    case OrderStatus.New:
                        predicate.And(a =>
                                   !a.IsAssign &&
                                   !a.IsCancel &&
                                   !a.IsFinish &&
                                   !a.IsReopen &&
                                   !a.IsConfirmed);
                        break;
                    default:
                        break;
                }

            }

            // Keeps finished, uncancelled, unreviewed orders finished on the two calendar days
            // before today, today excluded. If now falls on day 10, finish dates on days 8 and 9
            // pass and day 10 does not.
            if (paginationParam.FilterForLastTwoDays)
            {
                var twoDaysFromNow = _clockService.Now.AddDays(-2);
                predicate.And(task => task.IsFinish
                                      && !task.IsCancel
                                      && !task.IsReview
                                      && task.FinishDate.Value.Date >= twoDaysFromNow.Date
                                      && task.FinishDate.Value.Date < _clockService.Now.Date
                                     );
            }

            // Holders of the order.viewByCreate permission see only orders they created. Because
            // it is added with And, it narrows any CreatedBy filter above instead of replacing it.
            if (_iRolePermission.CheckRoleFound("order.viewByCreate"))
            {
                predicate.And(o => o.CreatedBy == _currentUser.Id);
            }

            entities = entities.Where(predicate);

        }
        /// <summary>
        /// Orders by the property named in FilterType: ascending when SortType is exactly 'asc',
        /// descending for any other value. Without both fields it sorts newest created first.
        /// </summary>
        private void Sort(ref IQueryable<OrderDetailVM> entities, OrderParam paginationParam)
        {

            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                // Builds the key selector x => x.<FilterType> at run time.
                // Expression.PropertyOrField throws ArgumentException when the name matches no
                // property or field of OrderDetailVM.
                var parameter = Expression.Parameter(typeof(OrderDetailVM), "x");
                var member = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(member, parameter);
                var methodOrder = paginationParam.SortType == "asc" ? nameof(Queryable.OrderBy) : nameof(Queryable.OrderByDescending);
                // OrderBy and OrderByDescending also have overloads taking a comparer, so the
                // two-parameter one is picked. It is closed over the view type and the member's
                // type; a property of type int gives OrderBy<OrderDetailVM, int>.
                var orderByMethod = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Single(m => m.GetParameters().Length == 2).MakeGenericMethod(
                    typeof(OrderDetailVM), member.Type);
                // Invoking the static method with a null target adds the ordering to the existing
                // query, so sorting still runs in the database.
                entities = (IQueryable<OrderDetailVM>)orderByMethod.Invoke(null, new object[] { entities, lambda })!;
                return;
            }
            entities = entities.OrderByDescending(a => a.CreatedDate);
        }

        /// <summary>
        /// Deletes the payment record whose stored receipt path equals the given path, together
        /// with its file under the Paths:PhysicalOrderPaymentPath folder. With no matching record
        /// it throws the notfound exception with status 400 before any file is touched.
        /// </summary>
        public async Task DeleteImageByPath(string path)
        {
            var obj = await _commonUOW.OrderPaymentRepo.GetByIdAsync(c => c.AttachRecietPath == path) ?? throw new ExceptionCommonReponse("notfound", StatusCodes.Status400BadRequest);
            string folderPath = _configuration.GetSection("Paths:PhysicalOrderPaymentPath").Value;
            // The row delete is only staged in the unit of work and is committed by SaveAllAsync
            // below, while the file is removed at once.
            _commonUOW.OrderPaymentRepo.Delete(obj);
            RemoveFile(folderPath, obj.AttachRecietPath);
            await _commonUOW.OrderRepo.SaveAllAsync(false);
        }

        /// <summary>
        /// Deletes the combined path if the file exists and does nothing otherwise. Path.Combine
        /// returns FileName alone when it is an absolute path, and the folder then plays no part.
        /// </summary>
        private void RemoveFile(string FolderName, string FileName)
        {
            var FilePath = Path.Combine(FolderName, FileName);
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
        }

        /// <summary>
        /// Stamps a new order with the clock's time and the current user as both creator and last
        /// editor. Id.Value throws InvalidOperationException when the current user has no id, so
        /// the register overloads need an identified user.
        /// </summary>
        protected void LogRowRegister(ref TbOrder entity)
        {
            entity.CreatedDate = _clockService.Now;
            entity.UpdatedDate = _clockService.Now;
            entity.CreatedBy = _currentUser.Id.Value;
            entity.UpdatedBy = _currentUser.Id.Value;
        }

        /// <summary>
        /// Payments get creation fields only.
        /// </summary>
        protected void LogRowRegister(ref TbOrderPayment entity)
        {
            entity.CreatedDate = _clockService.Now;
            entity.CreatedBy = _currentUser.Id.Value;
        }
        /// <summary>
        /// Pending rows also record the caller's remote IP address.
        /// </summary>
        protected void LogRowRegister(ref TbPending entity)
        {
            entity.CreatedDate = _clockService.Now;
            entity.UpdatedDate = _clockService.Now;
            entity.CreatedBy = _currentUser.Id.Value;
            entity.UpdatedBy = _currentUser.Id.Value;
            entity.IpAddress = _currentUser.RemoteIpAddress;
        }
        protected void LogRowRegister(TbAgent entity)
        {
            entity.CreatedDate = _clockService.Now;
            entity.UpdatedDate = _clockService.Now;
            entity.CreatedBy = _currentUser.Id.Value;
            entity.UpdatedBy = _currentUser.Id.Value;
        }
        /// <summary>
        /// Edits assign the nullable user id directly, so a user without an id leaves UpdatedBy
        /// null instead of throwing.
        /// </summary>
        protected void LogRowEdit(ref TbPending entity)
        {
            entity.UpdatedDate = _clockService.Now;
            entity.UpdatedBy = _currentUser.Id;
        }
        protected void LogRowEdit(TbAgent entity)
        {
            entity.UpdatedDate = _clockService.Now;
            entity.UpdatedBy = _currentUser.Id;
        }
        /// <summary>
        /// Returns one string per day from fromDate to toDate, both included, in MM/dd/yyyy form
        /// under the invariant culture with a literal ' GMT' suffix. Steps keep fromDate's time of
        /// day: with fromDate at 10:00 and toDate at 09:00 two days later, only two strings come
        /// back. A toDate before fromDate gives an empty list.
        /// </summary>
        private List<string> GenerateDateList(DateTime fromDate, DateTime toDate)
        {
            List<string> dateList = new();

            for (DateTime date = fromDate; date <= toDate; date = date.AddDays(1))
            {
                dateList.Add(date.ToString("MM/dd/yyyy 'GMT'", CultureInfo.InvariantCulture));
            }

            return dateList;
        }

        /// <summary>
        /// Counts today's orders for two dashboard groups chosen by the exact channel names below.
        /// ReceivedOrders is taken over all of today's non-reopened orders, not just the channel's,
        /// so both groups report the same value.
        /// </summary>
        [Time]
        public async Task<GeneralResponse> GetChartLookup()
        {
            // Awaits every order created on today's date together with its channel navigation,
            // which the channel-name filters below read.
            var OrderStatistic = await _commonUOW.OrderRepo.GetAllAsync(c => c.CreatedDate.Date == _clockService.Now.Date, c => c.ChannelCodeNavigation);
            var ordersCreateByCametltAgents = OrderStatistic.Where(t => t.ChannelCodeNavigation.ChannelName == "Cametlt Service Agent");
            // OpenRequest counts confirmed, uncancelled orders that are not assigned and not en
            // route. AcceptedRequests counts confirmed or assigned orders that are en route or
            // finished. Cancellation counts cancelled orders only once AssignBy has been set.
            var cameltAgent = new
            {
                ReceivedOrders = OrderStatistic.Where(p => !p.IsReopen).Count(),
                OpenRequest = ordersCreateByCametltAgents.Where(c => c.IsConfirmed && c.TeamStatus != TeamStatus.enRouteToCustomer && c.CancelReasonCode == null && !c.AssignBy.HasValue).Count(),
                AcceptedRequests = ordersCreateByCametltAgents.Where(c => (c.IsConfirmed || c.IsAssign) && (c.TeamStatus == TeamStatus.requestFinished || c.TeamStatus == TeamStatus.enRouteToCustomer) && c.CancelReasonCode == null).Count(),
                Reservations = ordersCreateByCametltAgents.Where(c => c.IsReview && c.CancelReasonCode == null).Count(),
                Cancellation = ordersCreateByCametltAgents.Where(c => (c.IsCancel || c.CancelReasonCode != null) && c.AssignBy.HasValue).Count(),
                CancellationOnDay = "",
            };

            // Same counts as above, for the residents channel.
            var ordersCreateByResidentsAgents = OrderStatistic.Where(t => t.ChannelCodeNavigation.ChannelName == "Residents Service Agent");
            var residentAgent = new
            {
                ReceivedOrders = OrderStatistic.Where(p => !p.IsReopen).Count(),
                OpenRequest = ordersCreateByResidentsAgents.Where(c => c.IsConfirmed && c.TeamStatus != TeamStatus.enRouteToCustomer && c.CancelReasonCode == null && !c.AssignBy.HasValue).Count(),
                AcceptedRequests = ordersCreateByResidentsAgents.Where(c => (c.IsConfirmed || c.IsAssign) && (c.TeamStatus == TeamStatus.requestFinished || c.TeamStatus == TeamStatus.enRouteToCustomer) && c.CancelReasonCode == null).Count(),
                Reservations = ordersCreateByResidentsAgents.Where(c => c.IsReview && c.CancelReasonCode == null).Count(),
                Cancellation = ordersCreateByResidentsAgents.Where(c => (c.IsCancel || c.CancelReasonCode != null) && c.AssignBy.HasValue).Count(),
                CancellationOnDay = "",
            };

            return new GeneralResponse() { StatusCode = StatusCodes.Status200OK, Data = new { cameltAgent, residentAgent } };
        }

        /// <summary>
        /// Returns a constant TimeSlot text without reading any data; the method awaits nothing, so
        /// it completes synchronously.
        /// </summary>
        [Time]
        public async Task<GeneralResponse> GetTimeAvailableLookup()
        {
            var data = new
            {
                TimeSlot = "andasnda a;sd'sa d'sa da '[]sa "
            };
            return new GeneralResponse() { StatusCode = StatusCodes.Status200OK, Data = data };
        }

        /// <summary>
        /// Marks the order with the given code as confirmed by the current user now, which moves it
        /// from the New status filter to IsConfirmed. An unknown code returns a localized notfound
        /// error with status 400 instead of throwing.
        /// </summary>
        [Time]
        public async Task<GeneralResponse> SureOrder(int id)
        {
            var order = await _commonUOW.OrderRepo.GetAll(a => a.OrderCode == id).FirstOrDefaultAsync();

            if (order == null)
                return _responseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);

            order.IsConfirmed = true;
            order.ConfirmedBy = _currentUser.Id;
            order.ConfirmedDate = _clockService.Now;
            order.UpdatedBy = _currentUser.Id;
            order.UpdatedDate = _clockService.Now;

            _commonUOW.OrderRepo.Update(order);
            await _commonUOW.SaveAllAsync();

            return _responseMessageService.SuccessMessage();

        }

        /// <summary>
        /// Reverses SureOrder by clearing the confirmation flag, user and date; an order with no
        /// other flag set then matches New again. It does not check that the order was confirmed
        /// first.
        /// </summary>
        [Time]
        public async Task<GeneralResponse> SureOrderRollBack(int id)
        {
            var order = await _commonUOW.OrderRepo.GetAll(a => a.OrderCode == id).FirstOrDefaultAsync();

            if (order == null)
                return _responseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);

            order.IsConfirmed = false;
            order.ConfirmedBy = null;
            order.ConfirmedDate = null;
            order.UpdatedBy = _currentUser.Id;
            order.UpdatedDate = _clockService.Now;

            _commonUOW.OrderRepo.Update(order);
            await _commonUOW.SaveAllAsync();

            return _responseMessageService.SuccessMessage();

        }

        /// <summary>
        /// Marks the order as assigned by the current user now. Once saved, it leaves the
        /// IsConfirmed and New filters and matches IsAssign unless cancelled, finished or reopened.
        /// </summary>
        [Time]
        public async Task<GeneralResponse> AssignOrder(int id)
        {

         
            var order = await _commonUOW.OrderRepo.GetAll(a => a.OrderCode == id).FirstOrDefaultAsync();

            if (order == null)
                return _responseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);

            // Assigning also moves the team status to enRouteToCustomer. That feeds the AcceptedRequests
            // count and removes the order from OpenRequest in the daily chart.
            order.IsAssign = true;
            order.UpdatedBy = _currentUser.Id;
            order.UpdatedDate = _clockService.Now;

            order.AssignBy = _currentUser.Id;
            order.AssignDate = _clockService.Now;
            order.TeamStatus = TeamStatus.enRouteToCustomer;

            _commonUOW.OrderRepo.Update(order);
            await _commonUOW.SaveAllAsync();

            return _responseMessageService.SuccessMessage();

        }

        /// <summary>
        /// Clears the assignment flag, user and date set by AssignOrder. A confirmed order that is
        /// not cancelled, finished or reopened then matches the IsConfirmed filter again.
        /// </summary>
        [Time]
        public async Task<GeneralResponse> RemoveAssign(int id)
        {
            var order = await _commonUOW.OrderRepo.GetAll(a => a.OrderCode == id).FirstOrDefaultAsync();

            if (order == null)
                return _responseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);

            order.IsAssign = false;
            order.UpdatedBy = _currentUser.Id;
            order.UpdatedDate = _clockService.Now;

            order.AssignBy = null;
            order.AssignDate = null;
            order.TeamStatus = TeamStatus.enRouteToCustomer;

            _commonUOW.OrderRepo.Update(order);
            await _commonUOW.SaveAllAsync();

            return _responseMessageService.SuccessMessage();
        }
    }
}
