/*
 * Input for an expense item; ExpensesItemCode may be null here, unlike in the read shape.
 */
using Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Expenses
{
    public class ExpensesItemEditDto 
    {
        public int? ExpensesItemCode { get; set; }
        public string? ExpensesItemName { get; set; }
        public string? Notes { get; set; }
        public bool IsActive { get; set; }
    }
}
