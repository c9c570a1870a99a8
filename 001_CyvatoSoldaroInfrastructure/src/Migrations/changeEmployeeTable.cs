/*
 * Re-points the foreign keys of four tables in the Task schema (ShiftFollowers, ShiftUsers,
 * TaskMasterAssignees, TaskMasterFollowers) from TbUsers.UserCode to TbEmployee.EmployeeCode. It
 * also adds a nullable EmployeeGroup column to TbEmployee. It adds a nullable, indexed
 * UserAssineeToId column on TaskDetails that references TbEmployee. Up drops the old constraints
 * before adding columns and new constraints. Down undoes each step in reverse and then restores
 * the TbUsers constraints.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241121003128_changeEmployeeTable")]
    public partial class changeEmployeeTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // These four old constraints must be dropped first, because the AddForeignKey calls
            // below reuse the same columns and point them at TbEmployee instead.
            migrationBuilder.DropForeignKey(
                name: "FK_ShiftFollowers_TbUsers_FollowerId",
                schema: "Task",
                table: "ShiftFollowers");

            migrationBuilder.DropForeignKey(
                name: "FK_ShiftUsers_TbUsers_UserId",
                schema: "Task",
                table: "ShiftUsers");

            migrationBuilder.DropForeignKey(
                name: "FK_TaskMasterAssignees_TbUsers_UserId",
                schema: "Task",
                table: "TaskMasterAssignees");

            migrationBuilder.DropForeignKey(
                name: "FK_TaskMasterFollowers_TbUsers_UserId",
                schema: "Task",
                table: "TaskMasterFollowers");

            // Nullable, so existing employee rows get null and no default value is needed. No
            // schema is given, so the table is the one in the default schema, as with every
            // reference to TbEmployee here.
            migrationBuilder.AddColumn<int>(
                name: "EmployeeGroup",
                table: "TbEmployee",
                type: "int",
                nullable: true);

            // Nullable so existing TaskDetails rows need no value. The index and foreign key below
            // both depend on this column, so it has to be added first.
            migrationBuilder.AddColumn<int>(
                name: "UserAssineeToId",
                schema: "Task",
                table: "TaskDetails",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_TaskDetails_UserAssineeToId",
                schema: "Task",
                table: "TaskDetails",
                column: "UserAssineeToId");

            // Adding the constraint checks existing rows, so any FollowerId value with no matching
            // EmployeeCode makes this step fail. Cascade means deleting an employee also deletes
            // that employee's rows here, and the same holds for the other three join tables below.
            migrationBuilder.AddForeignKey(
                name: "FK_ShiftFollowers_TbEmployee_FollowerId",
                schema: "Task",
                table: "ShiftFollowers",
                column: "FollowerId",
                principalTable: "TbEmployee",
                principalColumn: "EmployeeCode",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_ShiftUsers_TbEmployee_UserId",
                schema: "Task",
                table: "ShiftUsers",
                column: "UserId",
                principalTable: "TbEmployee",
                principalColumn: "EmployeeCode",
                onDelete: ReferentialAction.Cascade);

            // No onDelete is given, so the default NoAction applies. Unlike the join tables,
            // deleting an employee that a TaskDetails row still points to is refused rather than
            // cascaded.
            migrationBuilder.AddForeignKey(
                name: "FK_TaskDetails_TbEmployee_UserAssineeToId",
                schema: "Task",
                table: "TaskDetails",
                column: "UserAssineeToId",
                principalTable: "TbEmployee",
                principalColumn: "EmployeeCode");

            migrationBuilder.AddForeignKey(
                name: "FK_TaskMasterAssignees_TbEmployee_UserId",
                schema: "Task",
                table: "TaskMasterAssignees",
                column: "UserId",
                principalTable: "TbEmployee",
                principalColumn: "EmployeeCode",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_TaskMasterFollowers_TbEmployee_UserId",
                schema: "Task",
                table: "TaskMasterFollowers",
                column: "UserId",
                principalTable: "TbEmployee",
                principalColumn: "EmployeeCode",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The new constraints are dropped first, because the index, column and re-pointed keys
            // they depend on are changed in the later steps.
            migrationBuilder.DropForeignKey(
                name: "FK_ShiftFollowers_TbEmployee_FollowerId",
                schema: "Task",
                table: "ShiftFollowers");

            migrationBuilder.DropForeignKey(
                name: "FK_ShiftUsers_TbEmployee_UserId",
                schema: "Task",
                table: "ShiftUsers");

            migrationBuilder.DropForeignKey(
                name: "FK_TaskDetails_TbEmployee_UserAssineeToId",
                schema: "Task",
                table: "TaskDetails");

            migrationBuilder.DropForeignKey(
                name: "FK_TaskMasterAssignees_TbEmployee_UserId",
                schema: "Task",
                table: "TaskMasterAssignees");

            migrationBuilder.DropForeignKey(
                name: "FK_TaskMasterFollowers_TbEmployee_UserId",
                schema: "Task",
                table: "TaskMasterFollowers");

            // The index covers UserAssineeToId, so it must be removed before that column is
            // dropped below.
            migrationBuilder.DropIndex(
                name: "IX_TaskDetails_UserAssineeToId",
                schema: "Task",
                table: "TaskDetails");

            // Dropping the column discards any EmployeeGroup values stored since Up ran; they are
            // not restored by a later Up.
            migrationBuilder.DropColumn(
                name: "EmployeeGroup",
                table: "TbEmployee");

            migrationBuilder.DropColumn(
                name: "UserAssineeToId",
                schema: "Task",
                table: "TaskDetails");

            // Restoring the link to TbUsers.UserCode checks existing rows, so it fails if any
            // FollowerId value written after Up has no matching UserCode. The same check applies
            // to the three constraints that follow.
            migrationBuilder.AddForeignKey(
                name: "FK_ShiftFollowers_TbUsers_FollowerId",
                schema: "Task",
                table: "ShiftFollowers",
                column: "FollowerId",
                principalTable: "TbUsers",
                principalColumn: "UserCode",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_ShiftUsers_TbUsers_UserId",
                schema: "Task",
                table: "ShiftUsers",
                column: "UserId",
                principalTable: "TbUsers",
                principalColumn: "UserCode",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_TaskMasterAssignees_TbUsers_UserId",
                schema: "Task",
                table: "TaskMasterAssignees",
                column: "UserId",
                principalTable: "TbUsers",
                principalColumn: "UserCode",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_TaskMasterFollowers_TbUsers_UserId",
                schema: "Task",
                table: "TaskMasterFollowers",
                column: "UserId",
                principalTable: "TbUsers",
                principalColumn: "UserCode",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
