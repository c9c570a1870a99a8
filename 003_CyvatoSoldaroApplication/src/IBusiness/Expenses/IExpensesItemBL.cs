using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Expenses;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Application.IBusiness.Expenses
{
    /// <summary>
    /// Expenses items look-up on the shared look-up members.
    /// </summary>
    public interface IExpensesItemBL : ILookUpBusinessCommon<TbExpensesItem, ExpensesItemDto, ExpensesItemEditDto, PaginationParam>
    {
    }
}
