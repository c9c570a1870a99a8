/*
 * Entity Framework Core migration that renames the TaskTracks column UserAssignId to
 * EmployeeReAssignId in the Task schema, indexes it and ties it by foreign key to EmployeeCode in
 * TbEmployee. Down undoes the same three steps in reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [DbContext(typeof(Cyvato.Soldaro.Infrastructure.Data.AppDbContext))]
    [Migration("20241121162748_TaskTrackField")]
    public partial class TaskTrackField : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The rename runs first because the index and foreign key below refer to the new
            // column name; a rename keeps the stored values.
            migrationBuilder.RenameColumn(
                name: "UserAssignId",
                schema: "Task",
                table: "TaskTracks",
                newName: "EmployeeReAssignId");

            migrationBuilder.CreateIndex(
                name: "IX_TaskTracks_EmployeeReAssignId",
                schema: "Task",
                table: "TaskTracks",
                column: "EmployeeReAssignId");

            // Adding the constraint fails if any existing value has no matching EmployeeCode and
            // is not null.
            migrationBuilder.AddForeignKey(
                name: "FK_TaskTracks_TbEmployee_EmployeeReAssignId",
                schema: "Task",
                table: "TaskTracks",
                column: "EmployeeReAssignId",
                principalTable: "TbEmployee",
                principalColumn: "EmployeeCode");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key and index are dropped before the rename back, since both still refer to
            // EmployeeReAssignId.
            migrationBuilder.DropForeignKey(
                name: "FK_TaskTracks_TbEmployee_EmployeeReAssignId",
                schema: "Task",
                table: "TaskTracks");

            migrationBuilder.DropIndex(
                name: "IX_TaskTracks_EmployeeReAssignId",
                schema: "Task",
                table: "TaskTracks");

            migrationBuilder.RenameColumn(
                name: "EmployeeReAssignId",
                schema: "Task",
                table: "TaskTracks",
                newName: "UserAssignId");
        }
    }
}
