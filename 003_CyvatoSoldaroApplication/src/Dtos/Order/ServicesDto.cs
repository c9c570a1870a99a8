/*
 * Describes one service of an order with its time count, price, finished flag and two discount
 * amounts. Each amount has its own DiscountType, unlike OrderDetailDto, which applies one type to
 * both.
 */
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class ServicesDto
{
    public int CountTime { get; set; }
    public int OrderId { get; set; }
    public string ServiceName { get; set; } = null!;
    public decimal Price { get; set; }
    public decimal? DiscountAmount { get; set; }

    public decimal? DiscountAmountAdd { get; set; }

    public DiscountType DiscountType { get; set; }

    public DiscountType DiscountTypeAdd { get; set; }
    public bool  IsFinished { get; set; }
}
