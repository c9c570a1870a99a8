/*
 * Maps three HR tables: contact people attached to a client, client groups, and a tree of
 * departments. ClientContact reaches a TbAgent row through ClientId and the Client navigation.
 * ClientGroup is a flat named record with an active flag and an optional default limit. Department
 * links to a parent department, its child departments, its positions and one head position.
 */
using Cyvato.Soldaro.Core.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Hr;

/// <summary>
/// The global:: prefix makes Core.Common resolve from the root namespace. Without it, the name
/// would first resolve to Cyvato.Soldaro.Core.Common.
/// </summary>
public  class ClientContact : global::Core.Common.BaseId
{
    /// <summary>
    /// EF Core's naming convention (navigation name plus Id) pairs this with the Client navigation,
    /// so it holds the key of a TbAgent row.
    /// </summary>
    public int ClientId { get; set; }
    public virtual TbAgent? Client { get; set; }   
    public string? Name { get; set; }    
    public string? Title { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
}

[Table("ClientGroups", Schema = "hr")]
public class ClientGroup : BaseEntity
{
    public string NameAr { get; set; }
    public string NameEn { get; set; }
    public int? ClientLimitDefault { get; set; }
    public bool IsActive { get; set; }
}
[Table("Departments", Schema = "hr")]
public class Department : BaseEntity
{
    public string NameEn { get; set; }
    public string NameAr { get; set; }

    /// <summary>
    /// A null value leaves the department without a parent; ParentDepartment and ChildDepartments
    /// are the two ends of this same self-link.
    /// </summary>
    public int? ParentDepartmentId { get; set; }
    public int? HeadOfDepartmentId { get; set; }

    public Position? HeadOfDepartment { get; set; }
    public Department? ParentDepartment { get; set; }
    public ICollection<Position> Positions { get; set; } = new List<Position>();
    public ICollection<Department> ChildDepartments { get; set; } = new List<Department>();
}
