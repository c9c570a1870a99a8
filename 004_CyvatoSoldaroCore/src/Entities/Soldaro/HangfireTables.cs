using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Soldaro;

// Hangfire's own SQL Server tables, as they were scaffolded into the model. Hangfire reads and
// writes them itself; the program only maps them. Keys are set in AppDbContext's model.

[Table("AggregatedCounter", Schema = "HangFire")]
public partial class AggregatedCounter
{
    public string Key { get; set; } = null!;
}

[Table("Counter", Schema = "HangFire")]
public partial class Counter
{
    public long Id { get; set; }
}

[Table("Hash", Schema = "HangFire")]
public partial class Hash
{
    public string Key { get; set; } = null!;
    public string Field { get; set; } = null!;
}

[Table("Job", Schema = "HangFire")]
public partial class Job
{
    public long Id { get; set; }
}

[Table("JobParameter", Schema = "HangFire")]
public partial class JobParameter
{
    public long JobId { get; set; }
    public string Name { get; set; } = null!;
}

[Table("JobQueue", Schema = "HangFire")]
public partial class JobQueue
{
    public string Queue { get; set; } = null!;
    public long Id { get; set; }
}

[Table("List", Schema = "HangFire")]
public partial class List
{
    public string Key { get; set; } = null!;
    public long Id { get; set; }
}

[Table("Schema", Schema = "HangFire")]
public partial class Schema
{
    public int Version { get; set; }
}

[Table("Server", Schema = "HangFire")]
public partial class Server
{
    public string Id { get; set; } = null!;
}

[Table("Set", Schema = "HangFire")]
public partial class Set
{
    public string Key { get; set; } = null!;
    public string Value { get; set; } = null!;
}

[Table("State", Schema = "HangFire")]
public partial class State
{
    public long JobId { get; set; }
    public long Id { get; set; }
}

/// <summary>
/// A spreadsheet import table; it has no key.
/// </summary>
public partial class Sheet1
{
    public string? Name { get; set; }
}
