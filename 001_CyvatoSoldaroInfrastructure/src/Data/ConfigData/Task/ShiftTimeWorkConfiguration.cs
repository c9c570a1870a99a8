/*
 * Configures ShiftTimeWork as a join entity linking shifts to work times, each side reachable
 * through its ShiftTimeWorks collection.
 */
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Identity.Management;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Cyvato.Soldaro.Infrastructure.Data.ConfigData.Task
{
    public class ShiftTimeWorkConfiguration : IEntityTypeConfiguration<ShiftTimeWork>
    {
        public void Configure(EntityTypeBuilder<ShiftTimeWork> builder)
        {
            // A shift and work time pair is stored once; the key lists ShiftId first, unlike the
            // other shift joins.
            builder.HasKey(ur => new { ur.ShiftId, ur.WorkTimeId });

            // Required link, so WorkTimeId must point at an existing work time.
            builder.HasOne(ur => ur.WorkTime)
                .WithMany(r => r.ShiftTimeWorks)
                .HasForeignKey(ur => ur.WorkTimeId)
                .IsRequired();

            builder.HasOne(ur => ur.Shift)
                .WithMany(u => u.ShiftTimeWorks)
                .HasForeignKey(ur => ur.ShiftId)
                .IsRequired();
        }
    }
}
