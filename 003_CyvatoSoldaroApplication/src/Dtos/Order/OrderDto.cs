using Cyvato.Soldaro.Application.Dtos.Hr;

namespace Cyvato.Soldaro.Application.Dtos.Order;

/// <summary>
/// An order with its client, city and reviews, as the review list shows it.
/// </summary>
public class OrderDto
{
    public int OrderCode { get; set; }
    public DateTime VisitDate { get; set; }
    public DateTime CreatedDate { get; set; }
    public int AgentCode { get; set; }
    public string? AgentName { get; set; }
    public string? Mobile { get; set; }
    public string? CityName { get; set; }
    public decimal Total { get; set; }
    public bool IsReview { get; set; }
    public string? Notes { get; set; }
    public List<AgentOrderReviewDto> TbOrderReviews { get; set; } = new();
}

/// <summary>
/// An order in the order look-up.
/// </summary>
public class OrderLookUpDto
{
    public int OrderCode { get; set; }
    public string? OrderNumber { get; set; }
}
