/*
 * Stores a reusable message template, with title, body, message type and active flag, in
 * BasicData.WhatsAppTemplates with BaseEntity audit fields.
 */
using Cyvato.Soldaro.Core.Common;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.BasicData
{
    [Table("WhatsAppTemplates", Schema = "BasicData")]
    public class WhatsAppTemplate : BaseEntity
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public MessageType Type { get; set; }
        public bool IsActive { get; set; }
    }

}
