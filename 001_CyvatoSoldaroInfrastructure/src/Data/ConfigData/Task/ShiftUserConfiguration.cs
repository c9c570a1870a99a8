/*
 * Configures ShiftUser as a join entity between users and shifts, both links required and
 * navigable through ShiftUsers.
 */
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Identity.Management;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Cyvato.Soldaro.Infrastructure.Data.ConfigData.Task
{
    public class ShiftUserConfiguration : IEntityTypeConfiguration<ShiftUser>
    {
        public void Configure(EntityTypeBuilder<ShiftUser> builder)
        {
            // The composite key of UserId then ShiftId stops the same user being added to a shift
            // twice.
            builder.HasKey(ur => new { ur.UserId, ur.ShiftId });

            builder.HasOne(ur => ur.User)
                .WithMany(r => r.ShiftUsers)
                .HasForeignKey(ur => ur.UserId)
                .IsRequired();

            // Required link, so ShiftId must reference an existing shift.
            builder.HasOne(ur => ur.Shift)
                .WithMany(u => u.ShiftUsers)
                .HasForeignKey(ur => ur.ShiftId)
                .IsRequired();
        }
    }
}
