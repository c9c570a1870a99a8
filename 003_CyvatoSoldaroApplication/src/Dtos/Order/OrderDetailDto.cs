/*
 * Builds a detail view whose price after discount comes from its own fields at read time.
 * TotalTaxNet, DiscountAmount, DiscountAmountAdd and DiscountType must all be filled before
 * PriceAfterDiscount is read.
 */
using Cyvato.Soldaro.Core.Entities.Order;
using System;
using System.Globalization;
using System.Linq;

namespace Cyvato.Soldaro.Application.Dtos.Order;

/// <summary>
/// Read-only detail view of one order, flattened into display strings (team names, services, work
/// times) plus status flags; PriceAfterDiscount is derived from TotalTaxNet, the two discount
/// amounts and the discount type.
/// </summary>
public class OrderDetailDto
{
    public int OrderCode { get; set; }
    public DateTime VisitDate { get; set; }
    public int CityCode { get; set; }
    public int? DistrictCode { get; set; }
    public string? Notes { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime? UpdatedDate { get; set; }
    public DateTime? AssignDate { get; set; }
    public DateTime? FinishDate { get; set; }
    public DateTime? ConfirmedDate { get; set; }   
    public decimal? DiscountAmount { get; set; }   
    public DiscountType DiscountType { get; set; }
    public int? OfferCode { get; set; }
    public string? OfferNotes { get; set; }
    public string? DistrictName { get; set; }
    public string? CityName { get; set; }
    public string? AgentName { get; set; }
    public string? AgentCode { get; set; }
    public string? Mobile { get; set; }
    public string? Email { get; set; }
    public string? CreationUser { get; set; }
    public string? UpdateUser { get; set; }
    public string? ReturnReasonName { get; set; }
    public string? CancelReasonName { get; set; }
    public string? Map { get; set; }
    /// <summary>
    /// An int defaulting to 0, separate from the bool IsReopen below.
    /// </summary>
    public int CanReOpen { get; set; } = 0;
    public decimal? DiscountAmountAdd { get; set; }
    public string? ChannelName { get; set; }
    public string? TeamNames { get; set; }
    public string? Services { get; set; }
    public string? WorkTimes { get; set; }
    public string? PaymentTypeName { get; set; }
    public string? TotalTaxNet { get; set; }
    public string? FinishUser { get; set; }
    public string? ServicesName { get; set; }
    public bool IsReopen { get; set; } = false;
    public bool IsCancel { get; set; } = false;
    public bool IsFree { get; set; } = false;
    public bool IsAssign { get; set; } = false;
    public bool IsConfirmed { get; set; } = false;
    public bool IsFinish { get; set; } = false;
    public TeamStatus TeamStatus { get; set; }
    public string? TeamStatusName { get; set; }
    public string? TeamStatusNotes { get; set; }
    public string? AssignUser { get; set; }
    /// <summary>
    /// Expression-bodied, so no value is stored. Each read reruns the calculation with the fields'
    /// current values.
    /// </summary>
    public decimal PriceAfterDiscount => CalculatePriceAfterDiscount();   
    /// <summary>
    /// Returns 0 when the total text is missing or cannot be parsed. Otherwise it applies both
    /// discounts and rounds to two decimals with Math.Round's default to-even midpoint rule, so
    /// 10.125 becomes 10.12.
    /// </summary>
    private decimal CalculatePriceAfterDiscount()
    {
        if (string.IsNullOrEmpty(TotalTaxNet))
            return 0;

        var culture = CultureInfo.InvariantCulture;
        // Only the text before the first '#' is used as the total. For "250.00#15" the total is
        // 250.00.
        var totalParts = TotalTaxNet.Split('#');

        if (totalParts.Length == 0)
            return 0;

        // Invariant culture with NumberStyles.Any reads '.' as the decimal point and ',' as a
        // thousands separator, so "1,250.50" gives 1250.50 whatever the server culture. Text that
        // still fails gives 0.
        if (!decimal.TryParse(totalParts[0], NumberStyles.Any, culture, out decimal total))
            return 0;

        // Both discounts are added; unless the order's discount type is a percentage, they are an
        // amount taken off the total, down to zero at most.
        decimal discount = (DiscountAmount ?? 0) + (DiscountAmountAdd ?? 0);
        // DiscountAmountAdd follows the same DiscountType as DiscountAmount. For a total of 250
        // with discounts 10 and 5 the result is 235.00. With a combined discount of 300, Max stops
        // the result at 0.
        if (DiscountType != DiscountType.Precentage)
            return Math.Round(Math.Max(total - discount, 0), 2);
        // The combined percentage is held to 0..100, so 120 acts as 100 and a negative value as 0.
        discount = Math.Clamp(discount, 0, 100);

        // For 250 with 10 and 5 percent: 250 * 85 / 100 = 212.50. At 100 percent the price is 0.
        return Math.Round((total * (100 - discount)) / 100, 2);
    }

    public int? ExternalId { get; set; }
    public bool HasMap { get; set; }
    public bool isSend { get; set; }
    public DateTime? SendDate { get; set; }
}
