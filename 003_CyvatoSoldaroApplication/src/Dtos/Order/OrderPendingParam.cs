/*
 * Adds pending-order filters to PaginationParam: mobile, names, a creation date range, pending
 * code, city and call counter.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Order;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderPendingParam : PaginationParam
{
    public string? Mobile { get; set; }
    public string? Name { get; set; }
    public string? AgentName { get; set; }
    public DateTime? CreatedDateFrom { get; set; }
    public DateTime? CreatedDateTo { get; set; }
    public int? PendingCode { get; set; }
    public int? CityCode { get; set; }
    public string? CityName { get; set; }
    /// <summary>
    /// Not nullable, so an unset value arrives as 0.
    /// </summary>
    public int CallCounter { get; set; }
}
