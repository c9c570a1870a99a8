/*
 * Paged filter for expense orders by creation and expense date windows and by item name.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Expenses
{
    public class ExpensesOrderParam : PaginationParam
    {
        public DateTime? CreatedDateFrom { get; set; }
        public DateTime? CreatedDateTo { get; set; }
        public DateTime? ExpensesDateFrom { get; set; }
        public DateTime? ExpensesDateTo { get; set; }
        public string? ExpensesItemName { get; set; }

        /// <summary>
        /// ExpensesOrderCode and ExpensesItemCode are plain ints, so omitted values bind as 0.
        /// </summary>
        public int ExpensesOrderCode { get; set; }

        public int ExpensesItemCode { get; set; }
    }
}
