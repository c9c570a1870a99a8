/*
 * Pairs an integer value with its display name, such as one enum member.
 */
namespace Cyvato.Soldaro.Core.Dtos.Helper
{
    public class EnumValueDto
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
