/*
 * Maps three tables in the Integration schema. OutSystem holds the endpoints and account settings
 * for an outside system. Notification holds messages addressed to an employee or a user. WhatsApp
 * holds connection settings for a messaging instance. The three classes do not reference one
 * another.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Integration;


[Table("OutSystem", Schema = "Integration")]
public class OutSystem : BaseEntity
{
    public string Domain { get; set; }
    public string AuthUrl { get; set; }
    public string CustomerUrl { get; set; }
    public string InvoiceUrl { get; set; }
    public string ProductUrl { get; set; }
    public string CompanyId { get; set; }
    public string CompanyName { get; set; }
    public string ApiKey { get; set; }
    public string ClientServiceId { get; set; }
    public string CurrencyName { get; set; }
}

[Table("Notifications", Schema = "Integration")]
public class Notification : BaseEntity
{
    public string Title { get; set; }
    public string Description { get; set; }
    public bool IsRead { get; set; }

    /// <summary>
    /// EmployeeId and UserId are both optional, so a notification can target an employee, a user,
    /// both or neither; nothing here requires one of them.
    /// </summary>
    public int? EmployeeId { get; set; }

    public TbEmployee? Employee { get; set; }

    public int? UserId { get; set; }

    public TbUser? User { get; set; }

    public DateTime? DateView { get; set; }

    public NotificationType Type { get; set; }
}

[Table("WhatsApp", Schema = "Integration")]
public class WhatsApp : BaseEntity
{
    public string? Link { get; set; }
    public string? InstanceId { get; set; }
    public string? Mobile { get; set; } 
    public string? Password { get; set; }
}
