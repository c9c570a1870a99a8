/*
 * Expenses order contract with synchronous registration, paged get, lookup by id, edit, and two
 * soft-delete calls, one for a single id and one for an id array.
 */
using Cyvato.Soldaro.Application.Dtos.Expenses;
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Application.IBusiness.Expenses
{
    public interface IExpensesOrderBL
    {
        GeneralResponse RegisterLookupNoAsync(ExpensesOrderEditDto TRegister);
        Task<GeneralResponsePagination> Get(ExpensesOrderParam paginationParam);
        Task<GeneralResponse> GetByIdAsync(int id);
        Task<GeneralResponse> Edit(int id, ExpensesOrderEditDto entityEdit);
        Task<GeneralResponse> DeleteSoftById(int id);
        Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects);
    }
}
