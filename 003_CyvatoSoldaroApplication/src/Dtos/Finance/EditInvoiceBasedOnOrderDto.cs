/*
 * Links an invoice Id to an offer order through OfferOrderId.
 */
namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class EditInvoiceBasedOnOrderDto
    {
        public int Id { get; set; }
        public int OfferOrderId { get; set; }
    }
}
