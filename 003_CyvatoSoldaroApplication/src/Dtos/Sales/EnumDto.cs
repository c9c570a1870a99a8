/*
 * Id-and-name pair; TrucksResponseDto uses it to list selectable statuses.
 */
namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class EnumDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
