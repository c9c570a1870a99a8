/*
 * Sets an order's agent, which may be null, and its city code.
 */
using System.ComponentModel.DataAnnotations;


namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderAgentEditDto
{
    public int? AgentCode { get; set; }

    public int CityCode { get; set; }

}
