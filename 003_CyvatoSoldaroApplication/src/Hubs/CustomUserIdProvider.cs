/*
 * Computes a SignalR connection's user ID: the EmployeeId claim if present, else the
 * name-identifier claim, else null.
 */
using Microsoft.AspNetCore.SignalR;
using System.Security.Claims;

namespace Cyvato.Soldaro.Application.Hubs;

public class CustomUserIdProvider : IUserIdProvider
{
    public string? GetUserId(HubConnectionContext connection)
    {
        return connection.User?.FindFirst("EmployeeId")?.Value
               ?? connection.User?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
    }
}
