/*
 * Lookup of employees with contact details, a numeric type, an optional UserType group, and an
 * optional position and store. Its collections are the reverse sides of the shift, task,
 * sales-city, day-off, order-team, team and user links.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales.Visit;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Enums;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public class TbEmployee : BaseLookupEntity
{
    public int EmployeeCode { get; set; }
    public string? EmployeeName { get; set; }
    public string? EmployeeSerial { get; set; }
    public string? Mobile { get; set; }
    public string? Email { get; set; }
    public string? Notes { get; set; }

    /// <summary>
    /// EmployeeType is a plain int and EmployeeGroup a nullable UserType enum; they are separate
    /// values.
    /// </summary>
    public int EmployeeType { get; set; }
    public UserType? EmployeeGroup { get; set; }

    public int? PositionId { get; set; }
    public int? StoreId { get; set; }

    public Position? Position { get; set; }
    public Store? Store { get; set; }

    public int? ApiId { get; set; }

    /// <summary>
    /// The collections from ShiftUsers through EmployeeDayOff have no initializer and are null on a
    /// new TbEmployee until set or loaded, so code that adds to them must create the collection
    /// first.
    /// </summary>
    public virtual ICollection<ShiftUser> ShiftUsers { get; set; }
    public virtual ICollection<ShiftFollower> ShiftFollowers { get; set; }
    public virtual ICollection<TaskMasterAssignee>? TaskMasterAssignees { get; set; }
    public virtual ICollection<TaskMasterFollower>? TaskMasterFollowers { get; set; }


    public virtual ICollection<EmployeeSalesCity>? EmployeeSalesCities { get; set; }

    public virtual ICollection<EmployeeDayOff>? EmployeeDayOff { get; set; }


    public virtual ICollection<TbOrderTeamEmployee>? TbOrderTeamEmployees { get; set; } = new List<TbOrderTeamEmployee>();

    public virtual ICollection<TbTeamEmployee> TbTeamEmployees { get; set; } = new List<TbTeamEmployee>();

    public virtual ICollection<TbUser> TbUsers { get; set; } = new List<TbUser>();








} 
