/*
 * Names the order to reopen, the return reason code and optional notes.
 */
using System.ComponentModel.DataAnnotations;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class ReopenOrderDto
{
    public int OrderId { get; set; }
    public int ReturnReasonCode { get; set; }
    public string? ReopenNotes { get; set; }
}
