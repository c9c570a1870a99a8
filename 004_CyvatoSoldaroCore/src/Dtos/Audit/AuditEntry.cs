/*
 * Holds one tracked EF Core entry together with its table name, user and per-property key, old and
 * new values in name-keyed dictionaries.
 */
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Core.Dtos.Audit
{
    public class AuditEntry
    {
        public AuditEntry(EntityEntry entry)
        {
            Entry = entry;
        }

        public EntityEntry Entry { get; }
        public string UserId { get; set; }
        public string TableName { get; set; }
        /// <summary>
        /// The dictionaries have no setter, so callers fill them rather than replace them.
        /// </summary>
        public Dictionary<string, object> KeyValues { get; } = new Dictionary<string, object>();
        public Dictionary<string, object> OldValues { get; } = new Dictionary<string, object>();
        public Dictionary<string, object> NewValues { get; } = new Dictionary<string, object>();
    }
}
