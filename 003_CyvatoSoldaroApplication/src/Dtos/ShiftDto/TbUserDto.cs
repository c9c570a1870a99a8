/*
 * Pairs a user's integer code with a display name.
 */
namespace Cyvato.Soldaro.Application.Dtos.ShiftDto
{
    public class TbUserDto
    {
        public int UserCode { get; set; }
        public string Name { get; set; }
    }
}
