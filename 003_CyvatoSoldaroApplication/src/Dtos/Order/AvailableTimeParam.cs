/*
 * Holds the city, date and service category ids for a slot-availability query.
 */
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class AvailableTimeParam
{
    public int CityId { get; set; }
    public DateTime Date { get; set; }
    /// <summary>
    /// Starts as an empty list, so it is never null unless set to null.
    /// </summary>
    public List<int> ServiceCategoryId { get; set; } = new List<int>();
}
