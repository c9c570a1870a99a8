/*
 * Media or text kind; numbering starts at 1, so default zero matches no name.
 */
namespace Integration.Enums
{
	public enum MediaType
	{
		media = 1,
		text = 2
	}
}
