/*
 * Describes one service line of an order edit: the service, its price, an optional decimal
 * quantity, a time count and notes.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Net.Sockets;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderServiceEditDto
{
    public int OrderServiceCode { get; set; }
    public int ServiceCode { get; set; }
    public string ServiceName { get; set; }
    public decimal Price { get; set; }
    public decimal? Quantity { get; set; }
    public int TimeCount { get; set; }
    public string Notes { get; set; } = "";
}
