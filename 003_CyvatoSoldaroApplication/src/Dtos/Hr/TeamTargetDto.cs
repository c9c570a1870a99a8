using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// List row of a team target, with the team's name.
    /// </summary>
    public class TeamTargetDto : BaseEntityGetTrace
    {
        public int TeamId { get; set; }
        public string? TeamName { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public decimal Cost { get; set; }
        public string? Note { get; set; }
    }

    /// <summary>
    /// Id null creates a target, a value edits the target with that Id.
    /// </summary>
    public class TeamTargetEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int TeamId { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public decimal Cost { get; set; }
        public string? Note { get; set; }
    }
}
