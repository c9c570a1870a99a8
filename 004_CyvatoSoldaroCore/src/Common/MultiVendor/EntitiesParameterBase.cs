/*
 * Base classes that add an account ID, a branch ID or both to BaseEntity. The BaseInfo variants
 * add Arabic and English names, an optional description and an active flag.
 */
namespace Cyvato.Soldaro.Core.Common.MultiVendor
{
    public class BaseEntityAccount : BaseEntity, IBaseEntityAccount
    {
        public int AccountId { get; set; }
    }

    /// <summary>
    /// Holds only the two IDs, with no BaseEntity base and no interface.
    /// </summary>
    public class BaseAccountBranch
    {
        public int AccountId { get; set; }
        public int BranchId { get; set; }
    }

    public class BaseEntityBranch : BaseEntity, IBaseEntityBranch
    {
        public int BranchId { get; set; }
    }

    public class BaseEntityAccountBranch : BaseEntity, IBaseEntityAccountBranch
    {
        public int AccountId { get; set; }
        public int BranchId { get; set; }
    }

    public class BaseInfoBaseEntity : BaseEntity, IBaseInfoBaseEntity
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string? Description { get; set; }
        public bool IsActive { get; set; }
    }

    public class BaseInfoAccount : BaseInfoBaseEntity, IBaseEntityAccount
    {
        public int AccountId { get; set; }
    }

    /// <summary>
    /// Gets IBaseEntityAccount through BaseInfoAccount but doesn't declare IBaseEntityBranch, so
    /// even with its BranchId it fails a T : IBaseEntityBranch constraint.
    /// </summary>
    public class BaseInfoAccountBranch : BaseInfoAccount
    {
        public int BranchId { get; set; }
    }
}
