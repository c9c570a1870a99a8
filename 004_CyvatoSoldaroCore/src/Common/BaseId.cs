using Cyvato.Soldaro.Core.Common;

namespace Core.Common
{
    /// <summary>
    /// Non-null integer key shared by entities and read DTOs.
    /// </summary>
    public class BaseId : IBaseId
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Marks the audited entities derived from BaseEntity.
    /// </summary>
    public interface IBaseEntity
    {
    }

    /// <summary>
    /// Read shape of a BaseEntity: its key with the creation and last-edit trace.
    /// </summary>
    public class BaseEntityGetTrace : BaseId
    {
        public DateTime? CreationTime { get; set; }
        public DateTime? LastModificationTime { get; set; }
        public int? CreatorId { get; set; }
        public int? LastModifierId { get; set; }
        public string CreatorName { get; set; }
        public string LastModificationName { get; set; }
    }
}
