/*
 * Configures TaskMasterAssignee as a join entity recording which users are assigned to a task
 * master, with required links on both sides.
 */
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Identity.Management;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Cyvato.Soldaro.Infrastructure.Data.ConfigData.Task
{
    public class TaskMasterAssigneeConfiguration : IEntityTypeConfiguration<TaskMasterAssignee>
    {
        public void Configure(EntityTypeBuilder<TaskMasterAssignee> builder)
        {
            // A user can be assigned to a given task master only once, since the pair forms the
            // key.
            builder.HasKey(ur => new { ur.UserId, ur.TaskMasterId });

            builder.HasOne(ur => ur.TaskMaster)
                .WithMany(r => r.TaskMasterAssignees)
                .HasForeignKey(ur => ur.TaskMasterId)
                .IsRequired();

            // Required link; each assignee row needs an existing user reached through UserId.
            builder.HasOne(ur => ur.User)
                .WithMany(u => u.TaskMasterAssignees)
                .HasForeignKey(ur => ur.UserId)
                .IsRequired();
        }
    }
}
