/*
 * Unit read shape with trace fields from BaseEntityGetTrace, two names and an active flag.
 */
using Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class UnitDto:BaseEntityGetTrace
    {

        public string NameEn { get; set; } = null!;
        public string NameAr { get; set; } = null!;

        public bool IsActive { get; set; }

    }
}
