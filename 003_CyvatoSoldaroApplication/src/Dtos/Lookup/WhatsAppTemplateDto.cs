/*
 * Shapes of a WhatsApp message template with a title, body and type. Type is a string in the read
 * shape but a MessageType enum in the edit shape, and the edit shape carries its own nullable Id
 * through IBaseIdNullable. WhatsAppParam can filter by the type either as text through TypeValue
 * or as the enum through Type.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.BasicData;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class WhatsAppTemplateDto : BaseEntityGetTrace
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string Type { get; set; }
        public bool IsActive { get; set; }
    }

    public class WhatsAppTemplateEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public MessageType Type { get; set; }
        public bool IsActive { get; set; }
    }

    public class WhatsAppParam : PaginationParam
    {
        public string? Title { get; set; }
        public string? Body { get; set; }
        public string? TypeValue { get; set; }
        public MessageType? Type { get; set; }
    }
}
