/*
 * Sends WhatsApp text or file messages tagged with a WhatsappType; success comes back as a bool.
 */
using Integration.Dto.WhatsApp;

namespace Cyvato.Soldaro.Integration.Interfaces;

public interface IWhatsAppService
{
	bool SendTextMessage(string recipient, string message, WhatsappType type);

	bool SendFileMessage(string recipient, string message, string fileUrl, WhatsappType type);


}
