/*
 * Moves the nullable int column ReferenceTaskMaster in the Task schema from the TaskMasters table
 * to TaskDetails, and Down moves it back.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Cyvato.Soldaro.Infrastructure.Data;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20241124163315_ChangeReferenceTaskMasterPosition")]
    public partial class ChangeReferenceTaskMasterPosition : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old column is dropped before the new one is added, and no values are copied
            // across, so stored references are lost on upgrade.
            migrationBuilder.DropColumn(
                name: "ReferenceTaskMaster",
                schema: "Task",
                table: "TaskMasters");

            // Being nullable lets existing TaskDetails rows take the column without a default;
            // they start as null.
            migrationBuilder.AddColumn<int>(
                name: "ReferenceTaskMaster",
                schema: "Task",
                table: "TaskDetails",
                type: "int",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up in the same order, so TaskDetails values are likewise discarded.
            migrationBuilder.DropColumn(
                name: "ReferenceTaskMaster",
                schema: "Task",
                table: "TaskDetails");

            migrationBuilder.AddColumn<int>(
                name: "ReferenceTaskMaster",
                schema: "Task",
                table: "TaskMasters",
                type: "int",
                nullable: true);
        }
    }
}
