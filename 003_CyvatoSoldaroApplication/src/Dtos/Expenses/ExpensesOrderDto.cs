/*
 * Read shape of an expense order with its item, amount, date, stored attachment path, and creator
 * and updater names.
 */
namespace Cyvato.Soldaro.Application.Dtos.Expenses
{
    public class ExpensesOrderDto
    {
        public int ExpensesOrderCode { get; set; }
        public int ExpensesItemCode { get; set; }
        public decimal ExpensesValue { get; set; }
        public DateTime ExpensesDate { get; set; }
        public string? AttachFilePath { get; set; }
        public string? Notes { get; set; }

        public DateTime? UpdatedDate { get; set; }
        /// <summary>
        /// CreatedDate is required while UpdatedDate is nullable, so only the update time can be
        /// absent.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public string? CreatedUserName { get; set; }
        public string? UpdatedUserName { get; set; }
        public string? ExpensesItemName { get; set; }
    }
}
