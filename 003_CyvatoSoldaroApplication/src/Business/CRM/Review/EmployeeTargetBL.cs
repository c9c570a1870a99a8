/*
 * Manages employee targets: paged, filtered listing, adding and editing targets with a
 * period-overlap check, and reporting the current user's monthly order progress against a target
 * cost. Get starts from undeleted rows, narrows them with Filter and then Sort, and pages a
 * projection to the DTO. Register and Edit look for a clash with the same employee and target type
 * before they map, stamp and save the row. GetOrderVisitTarget totals the current user's finished
 * orders for one calendar month and compares that total with the month's OrderMaintenance target
 * cost.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Interfaces.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Core.Enums;
using System.Globalization;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    /// <summary>
    /// Overrides the generic base operations for the EmployeeTarget entity and adds the monthly
    /// progress query.
    /// </summary>
    public class EmployeeTargetBL : EntitiesBusinessCommon<EmployeeTarget, EmployeeTargetDto, EmployeeTargetEditDto, EmployeeTargetParam>, IEmployeeTargetBL
    {
        /// <summary>
        /// Held alongside the base repository because GetOrderVisitTarget also needs the order
        /// detail repository.
        /// </summary>
        private readonly ICommonUOW _commonUOW;

        public EmployeeTargetBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom logger,
            IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService)
            : base(commonUOW.EmployeeTargetRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
        }

        public override async Task<GeneralResponsePagination> Get(EmployeeTargetParam paginationParam)
        {
            // Filter and Sort work on this entity query, so they must run before ProjectTo turns
            // it into DTOs.
            var query = _commonUOW.EmployeeTargetRepo.GetAll(a => !a.IsDeleted);

            Filter(ref query, paginationParam);
            Sort(ref query, paginationParam);

            // ProjectTo builds the DTO select inside the query, so paging and counting run in the
            // database and not over loaded entities.
            PagedList<EmployeeTargetDto> employeeTargets = await PagedList<EmployeeTargetDto>.CreateAsync(_mapper.ProjectTo<EmployeeTargetDto>(query), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(employeeTargets, employeeTargets.TotalItems);


        }
        public override async Task<GeneralResponse> Register(EmployeeTargetEditDto TRegister)
        {
            try
            {
                // Rejects the new target when an undeleted target of the same type and
                // employee overlaps the new date range. Dates are compared without their
                // time parts.
                var itemDB = await _commonUOW.EmployeeTargetRepo.GetAll(a =>
                (a.TargetType == TRegister.TargetType) &&
                a.EmployeeId == TRegister.EmployeeId &&
                (a.DateFrom.Date <= TRegister.DateTo.Date) && (a.DateTo.Date >= TRegister.DateFrom.Date)
                && (!a.IsDeleted)).FirstOrDefaultAsync();

                if (itemDB != null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["employeeHasTargetInSamePeriod"]);
                }


                // Mapping runs only after the overlap check passes, so a rejected request never
                // creates an entity.
                EmployeeTarget target = _mapper.Map<EmployeeTarget>(TRegister);
                LogRowRegister(ref target);
                this._repo.Add(target);
                await this._repo.SaveAllAsync();
                return _iGeneralResponseMessageService.SuccessMessage();


            }
            catch (Exception ex)
            {
                // Any failure, including one from SaveAllAsync, comes back as an error response
                // carrying the exception message rather than being thrown.
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message);
            }

        }

        public override async Task<GeneralResponse> Edit(int id, EmployeeTargetEditDto entityEdit)
        {
            EmployeeTarget entity = await _repo.GetByIdAsync(id);

            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }
            // The same overlap test as Register, but a.Id != id skips the row being edited, so it
            // cannot clash with its own stored range. For example, a stored range of Jan 1–31 and
            // a new range of Jan 15–Feb 15 overlap, since Jan 1 <= Feb 15 and Jan 31 >= Jan 15.
            var itemDB = await _commonUOW.EmployeeTargetRepo.GetAll(a => !a.IsDeleted
                                                                         && ((int)a.TargetType == (int)entityEdit.TargetType)
                                                                         && a.Id != id
                                                                         && a.EmployeeId == entityEdit.EmployeeId
                                                               && (a.DateFrom.Date <= entityEdit.DateTo.Date)
                                                               && (a.DateTo.Date >= entityEdit.DateFrom.Date))
                                                               .FirstOrDefaultAsync();
            if (itemDB != null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["employeeHasTargetInSamePeriod"]);
            }

            // Copies the edit DTO onto the loaded entity, so fields the DTO does not map keep
            // their stored values.
            EmployeeTarget target = _mapper.Map(entityEdit, entity);
            LogRowEdit(ref target);

            this._repo.Update(target);
            await this._repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public override void Filter(ref IQueryable<EmployeeTarget> entities, EmployeeTargetParam paginationParam)
        {
            // Starts from an always-true predicate, so with no filters every row passes and each
            // And narrows the result.
            ExpressionStarter<EmployeeTarget> expression = PredicateBuilder.New<EmployeeTarget>(true);

            if (!string.IsNullOrEmpty(paginationParam.EmployeeName))
            {
                expression = expression.And(e => e.Employee.EmployeeName.Contains(paginationParam.EmployeeName));
            }

            // The date filter applies only when both bounds are set. It keeps targets that overlap
            // the range, ends included, and unlike Register it compares full date-time values.
            if (paginationParam.DateFrom != default(DateTime) && paginationParam.DateTo != default(DateTime))
            {
                if (paginationParam.DateFrom is not null)
                {
                    if (paginationParam.DateTo is not null)
                    {
                        expression = expression.And(e => (e.DateFrom <= paginationParam.DateTo) && (e.DateTo >= paginationParam.DateFrom));
                    }

                }
            }

            if (paginationParam.Cost.HasValue)
            {
                // A zero or negative cost means no cost filter.
                if (paginationParam.Cost > decimal.Zero)
                {
                    expression = expression.And(e => e.Cost == paginationParam.Cost);
                }
            }

            if (!string.IsNullOrEmpty(paginationParam.Note))
            {
                expression = expression.And(e => e.Note.Contains(paginationParam.Note));
            }

            if (paginationParam.TargetType.HasValue)
            {
                // Both sides are compared as integers, so the enum values must match numerically.
                expression = expression.And(e => (int)e.TargetType == (int?)paginationParam.TargetType);
            }

            entities = entities.Where(expression);
        }

        public async Task<GeneralResponse> GetOrderVisitTarget(int month)
        {
            // month is an offset from the current month: 0 selects this month and -1 the previous
            // one. dateFrom is the first day of the chosen month.
            var monthDate = DateTime.Now.AddMonths(month);
            var dateFrom = new DateTime(monthDate.Year, monthDate.Month, 1);
            // dateTo is midnight on the month's last day. The order query uses < dateTo.AddDays(1)
            // so that orders finished at any time on that day are counted.
            var dateTo = dateFrom.AddMonths(1).AddDays(-1);

            // Orders are matched on CreatedBy against the current user's Id, while the target
            // lookup below uses the user's EmployeeId.
            var totalOrders = await _commonUOW.OrderDetailRepo.GetAll(a =>
                                    a.FinishDate >= dateFrom
                                    && a.FinishDate < dateTo.AddDays(1)
                                    && a.IsFinish
                                    && a.CreatedBy == _iCurrentUser.Id).Select(order =>
                                    new
                                    {
                                        order.TotalTaxNet,
                                        order.DiscountAmount,
                                        order.DiscountAmountAdd,
                                        order.DiscountType
                                    }).ToListAsync();


            // The sum runs in memory because TotalTaxNet is a string that has to be parsed for
            // each order. Any order whose value is empty, has fewer than three '#' parts or fails
            // to parse adds 0.
            var total = totalOrders.Sum(order =>
            {
                if (string.IsNullOrEmpty(order.TotalTaxNet))
                {
                    return 0;
                }

                var taxNets = order.TotalTaxNet.Split('#');

                if (taxNets.Length < 3)
                {
                    return 0;
                }

                if (!decimal.TryParse(taxNets[0], NumberStyles.Any, CultureInfo.InvariantCulture, out decimal orderTotal))
                {
                    return 0;
                }

                if (!decimal.TryParse(taxNets[1], NumberStyles.Any, CultureInfo.InvariantCulture, out decimal tax))
                {
                    return 0;
                }

                if (!decimal.TryParse(taxNets[2], NumberStyles.Any, CultureInfo.InvariantCulture, out decimal net))
                {
                    return 0;
                }

                // orderTotal - discount works out to net - tax. For "100#15#110", discount = 100 -
                // (110 - 15) = 5 and the order adds 95.
                decimal discount = orderTotal - (net - tax);

                return orderTotal - discount;
            });

            // The cost comes from the first undeleted OrderMaintenance target of the current
            // employee whose range touches the month. The result is 0 when there is none.
            var monthCost = await _commonUOW.EmployeeTargetRepo
                .GetAll(e => !e.IsDeleted && e.EmployeeId == _iCurrentUser.EmployeeId && e.TargetType == TargetType.OrderMaintenance
                    && e.DateFrom.Date <= dateTo && e.DateTo.Date >= dateFrom)
                .Select(e => e.Cost)
                .FirstOrDefaultAsync();

            // A zero cost, which also covers the case where no target exists, yields 0 and avoids
            // dividing by zero. Otherwise the share is rounded to a whole number, for example a
            // total of 4500 against a cost of 6000 gives 75.
            var percentage = monthCost == decimal.Zero ? decimal.Zero : Math.Round((total / monthCost) * 100);

            // Returns the cost and the percentage together as an anonymous object.
            return _iGeneralResponseMessageService.SuccessMessage(new { MonthCost = monthCost, Percentage = percentage });
        }
    }
}
