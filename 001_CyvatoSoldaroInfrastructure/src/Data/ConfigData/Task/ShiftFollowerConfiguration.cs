/*
 * Configures ShiftFollower as a join entity between a follower and a shift, with two required
 * foreign keys navigable from both sides.
 */
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Identity.Management;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Cyvato.Soldaro.Infrastructure.Data.ConfigData.Task
{
    public class ShiftFollowerConfiguration : IEntityTypeConfiguration<ShiftFollower>
    {
        public void Configure(EntityTypeBuilder<ShiftFollower> builder)
        {
            // The composite key lets each follower appear only once per shift, and sets the column
            // order FollowerId then ShiftId.
            builder.HasKey(ur => new { ur.FollowerId, ur.ShiftId });

            // IsRequired makes FollowerId non-nullable, so a row cannot exist without its
            // follower.
            builder.HasOne(ur => ur.Follower)
                .WithMany(r => r.ShiftFollowers)
                .HasForeignKey(ur => ur.FollowerId)
                .IsRequired();

            builder.HasOne(ur => ur.Shift)
                .WithMany(u => u.ShiftFollowers)
                .HasForeignKey(ur => ur.ShiftId)
                .IsRequired();
        }
    }
}
