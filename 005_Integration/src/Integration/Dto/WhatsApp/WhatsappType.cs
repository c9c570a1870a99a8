namespace Integration.Dto.WhatsApp
{
	/// <summary>
	/// Chooses the service or sales channel for a WhatsApp send.
	/// </summary>
	public enum WhatsappType
	{
		Service,
		Sales,
		Other
	}
}
