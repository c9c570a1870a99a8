/*
 * Pairs a team with a time slot and an optional order, with availability and selection flags.
 */
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class AvailableTimeTeam
{
    public int TeamId { get; set; }
    public int? OrderId { get; set; }
    public int TimeId { get; set; }
    public bool IsAvaliable { get; set; }
    public bool IsSelected { get; set; }
    /// <summary>
    /// null! only silences the compiler's nullable warning, so the name starts null until set.
    /// </summary>
    public string TeamName { get; set; } = null!;
}
