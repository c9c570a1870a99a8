/*
 * Unit input deriving from BaseIdNullable, with two names and an active flag.
 */
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    public class EditUnitDto:BaseIdNullable
    {
        public string NameEn { get; set; } = null!;
        public string NameAr { get; set; } = null!;

        public bool IsActive { get; set; }

    }
}
