/*
 * Form input for an expense order; the optional Image upload stands where the read shape has the
 * stored AttachFilePath.
 */
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Dtos.Expenses
{
  
    public class ExpensesOrderEditDto
    {
        public int? ExpensesOrderCode { get; set; }
        public int ExpensesItemCode { get; set; }
        public decimal ExpensesValue { get; set; }
        public DateTime ExpensesDate { get; set; }
        public string? Notes { get; set; }
        
         public IFormFile? Image { get; set; }
    }
}
