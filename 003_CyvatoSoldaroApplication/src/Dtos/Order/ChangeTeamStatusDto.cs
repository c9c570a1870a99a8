/*
 * Requests a new TeamStatus for an order, with optional notes and an optional cancel reason code.
 */
using Cyvato.Soldaro.Core.Entities.Order;
using System.ComponentModel.DataAnnotations;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class ChangeTeamStatusDto
{
    public int OrderCode { get; set; }
    public TeamStatus TeamStatus { get; set; }
    public string? TeamStatusNotes { get; set; }
    public int? CancelReasonCode { get; set; }
}
