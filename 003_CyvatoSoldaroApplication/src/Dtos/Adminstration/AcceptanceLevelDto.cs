/*
 * Holds two display strings, JopTitleStr and AcceptanceLevelNameStr, with no ids.
 */
namespace Cyvato.Soldaro.Application.Dtos.Adminstration.Adminstration.AcceptanceLevel
{
    public class AcceptanceLevelDto
    {
        public string JopTitleStr { get; set; }
        public string AcceptanceLevelNameStr { get; set; }
    }
}
