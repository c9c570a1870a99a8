/*
 * Authenticated SignalR hub through which any connected caller can push a payload-less
 * "ReceiveNotification" signal to chosen user IDs, or a "ChangeTeamStatus" signal to every client.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;

namespace Cyvato.Soldaro.Application.Hubs;

[Authorize]
public class NotificationHub : Hub
{
    public async Task SendNotificationByEmployee(List<string> employeeIds)
    {

        // Targets connections whose UserIdentifier matches an entry; IDs with no live connection
        // simply receive nothing.
        await Clients.Users(employeeIds).SendAsync("ReceiveNotification");

    }

    public async Task SendNotificationByUser(string userId)
    {

        await Clients.User(userId).SendAsync("ReceiveNotification");

    }

    public override async Task OnConnectedAsync()
    {
        var userId = Context.UserIdentifier; // Now it will use employeeId
        Console.WriteLine("User/Employee connected with ID: " + userId);
        await base.OnConnectedAsync();
    }

    public async Task NotifyAll()
    {
        await Clients.All.SendAsync("ChangeTeamStatus");
    }
}
