using Cyvato.Soldaro.Core.Enums;

namespace Cyvato.Soldaro.Core.Identity.Management
{
    /// <summary>
    /// One audit record kept in AppHelperContext: who did what to which table, and when.
    /// </summary>
    public class Audit
    {
        public int Id { get; set; }
        public string? UserId { get; set; }
        public string? UserName { get; set; }
        public string? IpAddress { get; set; }
        public AuditType Type { get; set; }
        public string? TableName { get; set; }
        public string? PrimaryKey { get; set; }
        public DateTime DateTime { get; set; }
        public string? OldValues { get; set; }
        public string? NewValues { get; set; }
        public string? Message { get; set; }
    }
}
