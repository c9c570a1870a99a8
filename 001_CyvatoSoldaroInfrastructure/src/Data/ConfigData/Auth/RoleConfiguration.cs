/*
 * Maps Role to the Management.Roles table and hides soft-deleted roles.
 */
using Cyvato.Soldaro.Core.Identity.Management;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Cyvato.Soldaro.Infrastructure.Data.ConfigData.Auth
{
    public class RoleConfiguration : IEntityTypeConfiguration<Role>
    {
        public void Configure(EntityTypeBuilder<Role> builder)
        {
            builder.ToTable("Roles", schema: "Management");

            // Every Role query excludes rows with IsDeleted set, unless the query calls
            // IgnoreQueryFilters.
            builder.HasQueryFilter(s => s.IsDeleted == false);
        }
    }

}
