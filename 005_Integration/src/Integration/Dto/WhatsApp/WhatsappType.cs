/*
 * Message category values start at 0 (Service) and end at 8 (event_payment_receipt).
 */
namespace Integration.Dto.WhatsApp
{
	public enum WhatsappType
	{
		Service,
		Sales,
		Other,
		Message,
		LeadAssign,
		NOVAC,
		WhatsappMeta,
		SalesOrderApproved,
		event_payment_receipt
	}
}
