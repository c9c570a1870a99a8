/*
 * Carries one time slot's state for display: its team and order, free, availability, holiday and
 * selection flags, and names to show. TimesDto groups these under a time entry.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order;

public class AvailableTimeDto
{
    public int Id { get; set; }
    /// <summary>
    /// Both ids are nullable. The string properties start as empty strings, so they are never null
    /// unless set to null.
    /// </summary>
    public int? TeamId { get; set; }
    public int? OrderId { get; set; }
    public bool IsFree { get; set; }
    public int TimeId { get; set; }
    public bool IsAvaliable { get; set; }
    public bool IsHoliday { get; set; }
    public bool IsCheckBox { get; set; } = false;
    public bool IsSelected { get; set; } = false;
    public string DiaplayName { get; set; } = "";
    public string ServiceName { get; set; } = "";
    public string TeamName { get; set; } = "";
    public bool IsOrderSelected { get; set; } = false;

}
