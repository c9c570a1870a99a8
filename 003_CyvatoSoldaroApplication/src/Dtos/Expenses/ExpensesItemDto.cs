/*
 * Read shape of an expense item; unlike the edit input, its code is a plain required int.
 */
using Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Expenses
{
    public class ExpensesItemDto
    {
        public int ExpensesItemCode { get; set; }
        public string? ExpensesItemName { get; set; }
        public string? Notes { get; set; }
        public bool IsActive { get; set; }
    }
}
