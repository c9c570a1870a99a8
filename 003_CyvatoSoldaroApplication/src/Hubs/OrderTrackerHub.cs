/*
 * Receives a team's position fix for several orders over SignalR, records one OrderTracker row per
 * order code and broadcasts each point to every connected client. Rows are only queued in the unit
 * of work inside the loop and are persisted by a single save after it, so every broadcast goes out
 * before anything is stored, and a failed save leaves clients already notified.
 */
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Order;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;

namespace Cyvato.Soldaro.Application.Hubs;

[Authorize]
public class OrderTrackerHub : Hub
{
    private readonly ICommonUOW _unitOfWork;
    private readonly IClockService _clockService;

    public OrderTrackerHub(ICommonUOW unitOfWork, IClockService clockService)
    {
        _unitOfWork = unitOfWork;
        _clockService = clockService;
    }
    public async Task SendLocationData(LocationData locationDataInput)
    {
        foreach (var item in locationDataInput.OrderCodes)
        {
            OrderTracker orderTracker = new()
            {
                OrderId = item,
                TeamId = locationDataInput.TeamCode,
                Latitude = locationDataInput.Latitude,
                Longitude = locationDataInput.Longitude,
                CreationTime = _clockService.UtcNow
            };
            _unitOfWork.OrderTrackerRepo.Add(orderTracker);
            await Clients.All.SendAsync("ReceiveLocation", item, locationDataInput.TeamCode, locationDataInput.Latitude, locationDataInput.Longitude);
        }
        await _unitOfWork.SaveAllAsync();
    }
}

/// <summary>
/// Client payload: every order code in OrderCodes is paired with the one TeamCode and the same
/// coordinates.
/// </summary>
public class LocationData
{
    public List<int> OrderCodes { get; set; }
    public int TeamCode { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}
