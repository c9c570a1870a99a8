/*
 * Maps the RoleClaim entity to the RolesClaims table in the Management schema, applied when EF
 * Core builds the model.
 */
using Cyvato.Soldaro.Core.Identity.Management;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Cyvato.Soldaro.Infrastructure.Data.ConfigData.Auth
{
    public class RoleClainConfiguration : IEntityTypeConfiguration<RoleClaim>
    {
        public void Configure(EntityTypeBuilder<RoleClaim> builder)
        {
            builder.ToTable("RolesClaims", schema: "Management");
        }
    }

}
