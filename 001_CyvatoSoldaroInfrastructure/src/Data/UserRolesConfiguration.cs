/*
 * Configures UserRole as the join between users and roles, stored in Management.UsersRoles with
 * one row per user and role pair.
 */
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Identity.Management;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Cyvato.Soldaro.Infrastructure.Data
{
    public class UserRolesConfiguration : IEntityTypeConfiguration<UserRole>
    {
        public void Configure(EntityTypeBuilder<UserRole> builder)
        {
            // The composite key blocks duplicate user and role pairs.
            builder.HasKey(ur => new { ur.UserId, ur.RoleId });
           
            builder.ToTable("UsersRoles", schema: "Management");

           
            builder.HasOne(ur => ur.Role)
                .WithMany(r => r.UserRole)
                .HasForeignKey(ur => ur.RoleId)
                .IsRequired();

            // The user link is required like the role link, but it joins on a different column.
            builder.HasOne(ur => ur.User)
                .WithMany(u => u.UserRole)
                .HasForeignKey(ur => ur.UserId)
                .HasPrincipalKey(u => u.UserCode)
                .IsRequired();
        }
    }

}
