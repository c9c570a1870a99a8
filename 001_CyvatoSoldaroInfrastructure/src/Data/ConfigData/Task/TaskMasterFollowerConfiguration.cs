/*
 * Configures TaskMasterFollower as a join entity recording which users follow a task master,
 * shaped like the assignee join.
 */
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Identity.Management;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Cyvato.Soldaro.Infrastructure.Data.ConfigData.Task
{
    public class TaskMasterFollowerConfiguration : IEntityTypeConfiguration<TaskMasterFollower>
    {
        public void Configure(EntityTypeBuilder<TaskMasterFollower> builder)
        {
            // The UserId and TaskMasterId pair is the key, so a user follows a task master at most
            // once.
            builder.HasKey(ur => new { ur.UserId, ur.TaskMasterId });

            builder.HasOne(ur => ur.TaskMaster)
                .WithMany(r => r.TaskMasterFollowers)
                .HasForeignKey(ur => ur.TaskMasterId)
                .IsRequired();

            // Required link to the following user through UserId.
            builder.HasOne(ur => ur.User)
                .WithMany(u => u.TaskMasterFollowers)
                .HasForeignKey(ur => ur.UserId)
                .IsRequired();
        }
    }
}
