/*
 * Undoes a schema change by dropping the JobSchedules table, the TaskMasters status index in the
 * Task schema, and the IsDeleted column of TbTeamEmployee.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddJobSchedualeTable : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "JobSchedules");

            // Without the Task schema argument, this drop would look for the index in the default
            // schema.
            migrationBuilder.DropIndex(
                name: "IX_TaskMasters_Status",
                schema: "Task",
                table: "TaskMasters");

            migrationBuilder.DropColumn(
                name: "IsDeleted",
                table: "TbTeamEmployee");
        }
    }
}
