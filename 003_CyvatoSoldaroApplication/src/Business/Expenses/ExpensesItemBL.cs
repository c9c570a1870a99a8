/*
 * Supplies expense item lookup logic by passing the expense item repository from the unit of work,
 * plus mapping, messages, localization, user and clock services, to the shared lookup base class.
 * Its one override narrows a query to items not marked deleted and, given filter text, to names
 * containing it.
 */
using AutoMapper;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using LinqKit;
using Application.Common.Pagination;
using System.Linq;
using Cyvato.Soldaro.Application.IBusiness.Expenses;
using Cyvato.Soldaro.Application.Dtos.Expenses;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;

namespace Cyvato.Soldaro.Application.Business.Expenses
{
    public class ExpensesItemBL : LookUpBusinessCommon<TbExpensesItem, ExpensesItemDto, ExpensesItemEditDto, PaginationParam>, IExpensesItemBL
    {
        public ExpensesItemBL(
            ICommonUOW commonUOW,
            IMapper mapper,
            IGeneralResponseMessageService responseMessageService,
            IStringLocalizerCustom localizer,
            ICurrentUser currentUser,
            IClockService clockService
        ) : base(
            commonUOW.ExpensesItemRepo,
            mapper,
            responseMessageService,
            localizer,
            currentUser,
            clockService )
        {
        }     

        public override void Filter(ref IQueryable<TbExpensesItem> entities, PaginationParam paginationParam)
        {
            // Starting from a true predicate lets each condition be added with And without
            // special-casing the first.
            var filter = PredicateBuilder.New<TbExpensesItem>(true);

            filter.And(ex => !ex.IsDeleted);

            // Null or empty filter text adds no name condition, so every non-deleted item passes.
            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                filter.And(ex => ex.ExpensesItemName.Contains(
                    paginationParam.FilterValue)
                    );
            }

            // Replaces the caller's query through the ref parameter; with filter text "Fuel", only
            // non-deleted items whose name contains "Fuel" remain.
            entities = entities.Where(filter);
        }
    }
}
