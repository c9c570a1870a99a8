/*
 * Adds three columns to existing tables in the Notifications, Task and BasicData schemas, and
 * removes them again on rollback. EF Core runs Up when the migration is applied and Down when it
 * is reverted. Down drops exactly the columns Up adds, so reverting discards whatever values were
 * stored in them.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241124160923_ReferenceTaskMasterInTaskDetailAndAddOrderFerfix")]
    public partial class ReferenceTaskMasterInTaskDetailAndAddOrderFerfix : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Non-nullable, so the default of 0 is what every existing notification row receives
            // when the column is created.
            migrationBuilder.AddColumn<int>(
                name: "Type",
                table: "SoldaroNotifications",
                type: "int",
                schema: "Notifications",
                nullable: false,
                defaultValue: 0);

            // Nullable with no default, so existing task master rows hold null in this column
            // after the migration.
            migrationBuilder.AddColumn<int>(
                name: "ReferenceTaskMaster",
                table: "TaskMasters",
                type: "int",
                schema: "Task",
                nullable: true);

            // Nullable text column, so existing settings rows hold null here until a value is
            // written.
            migrationBuilder.AddColumn<string>(
                name: "OrderPerfix",
                table: "GeneralSetting",
                type: "nvarchar(max)",
                schema: "BasicData",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each drop removes the column along with its data.
            migrationBuilder.DropColumn(
                name: "Type",
                table: "SoldaroNotifications",
                schema: "Notifications");

            migrationBuilder.DropColumn(
                name: "ReferenceTaskMaster",
                table: "TaskMasters",
                schema: "Task");

            migrationBuilder.DropColumn(
                name: "OrderPerfix",
                table: "GeneralSetting",
                schema: "BasicData");
        }
    }
}
