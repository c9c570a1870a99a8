/*
 * One invoice payment as returned, with amount, notes, payment type id and name, file path and
 * owning invoice.
 */
namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class InvoicePaymentDto
    {
        public int Id { get; set; }
        public decimal Cost { get; set; }
        public
         string? Notes { get; set; }
        public string? PaymentTypeName { get; set; }
        public string? Path { get; set; }
        public int PaymentTypeId { get; set; }
        public int InvoiceMasterId { get; set; }
    }
}
