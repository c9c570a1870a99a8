/*
 * Read model for a notification. TypeName is filled by the mapping profile from the enum's string
 * form, next to the raw Type value.
 */
using System;
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Integration;

namespace Application.Dtos.Integration
{
    public class NotificationGetDto : BaseId
    {
        public string? Title { get; set; }
        public string? Description { get; set; }
        public DateTime? CreationTime { get; set; }
        public NotificationType Type { get; set; }
        public string? TypeName { get; set; }

    }
}
