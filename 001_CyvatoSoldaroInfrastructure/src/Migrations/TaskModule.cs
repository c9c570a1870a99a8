/*
 * Reverts the task module's database changes by dropping seven tables from the Task schema through
 * Entity Framework Core's migration builder, one call per table, in a fixed order.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class TaskModule : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each call removes only the named table, so the Task schema itself is left in place
            // after the last drop.
            migrationBuilder.DropTable(
                name: "ShiftTimeWorks",
                schema: "Task");

            migrationBuilder.DropTable(
                name: "ShiftUsers",
                schema: "Task");

            migrationBuilder.DropTable(
                name: "TaskDetails",
                schema: "Task");

            migrationBuilder.DropTable(
                name: "TaskMasterAssignees",
                schema: "Task");

            migrationBuilder.DropTable(
                name: "TaskMasterFollowers",
                schema: "Task");

            // Shifts and TaskMasters are dropped last, so any foreign key the earlier tables might
            // hold on them is already gone when they are removed.
            migrationBuilder.DropTable(
                name: "Shifts",
                schema: "Task");

            migrationBuilder.DropTable(
                name: "TaskMasters",
                schema: "Task");
        }
    }
}
