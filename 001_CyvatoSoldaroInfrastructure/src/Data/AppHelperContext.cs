/*
 * Entity Framework Core context that exposes audit records as one queryable, savable table.
 */
using Cyvato.Soldaro.Core.Identity.Management;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Infrastructure.Data;

public class AppHelperContext(DbContextOptions<AppHelperContext> options) : DbContext(options)
{
    public DbSet<Audit> Audits { get; set; }
    
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // No fluent configuration is added, so Audit's mapping comes from conventions or
        // annotations.
        base.OnModelCreating(modelBuilder);
    }
}
