using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Integration.Dto.WhatsApp
{
    /// <summary>
    /// A WhatsApp gateway account: the link messages are sent through and its credentials.
    /// </summary>
    public class WhatsAppGetDto : BaseId
    {
        public string Link { get; set; }
        public string InstanceId { get; set; }
        public string Mobile { get; set; }
        public string Password { get; set; }
    }

    public class WhatsAppEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string Link { get; set; }
        public string InstanceId { get; set; }
        public string Mobile { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// The AppSettings section: which gateway account sends which kind of message, and the base
    /// address the sent files are published under.
    /// </summary>
    public class AppSettings
    {
        public WhatsAppNumbers WhatsAppNumbers { get; set; }
        public string AppMediaBaseUrl { get; set; }
    }

    public class WhatsAppNumbers
    {
        public string Sales { get; set; }
        public string Other { get; set; }
    }
}
