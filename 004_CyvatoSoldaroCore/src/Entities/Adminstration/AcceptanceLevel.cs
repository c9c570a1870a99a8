using Cyvato.Soldaro.Core.Entities.Hr;

namespace Cyvato.Soldaro.Core.Entities.Adminstration.Adminstration
{
    /// <summary>
    /// An approval level held by a job title, under the level above it.
    /// </summary>
    public class AcceptanceLevel
    {
        public string AcceptanceLevelTitle { get; set; }
        public PositionName Jobtitle { get; set; }
        public AcceptanceLevel Acceptancelevel { get; set; }
    }
}
