/*
 * Item group read shape with a plain int Id declared here rather than inherited, two names and an
 * active flag.
 */
namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class ItemGroupDto
    {
        public int Id { get; set; }

        public string NameEn { get; set; } = null!;
        public string NameAr { get; set; } = null!;

        public bool IsActive { get; set; }

    }
}
