/*
 * Shows a pending order request: contact name and mobile, city, call count and last call date,
 * channel symbol, creating and updating users and dates, and an IsNewOrder flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderPendingGetDto
{
    public int PendingCode { get; set; }
    public int CityCode { get; set; }
    public string? Name { get; set; }
    public string? CityName { get; set; }
    public string? Mobile { get; set; }
    public int CallCounter { get; set; }
    public string? ChannelSymbol { get; set; }
    public string? CreatedUserName { get; set; }
    public string? UpdatedUserName { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime? UpdatedDate { get; set; }
    public bool IsNewOrder { get; set; }
    public DateTime? LastCallDate { get; set; }
}
