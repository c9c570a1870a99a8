/*
 * Applies the schema change of the TaskModule migration. It renames one column of TaskPriorities
 * and creates four link tables, which pair shifts with work times, shifts with users, and task
 * masters with their assignees and followers. Each link table holds two non-null int columns, uses
 * both together as its primary key, and points each column at its parent through a cascading
 * foreign key. The parent tables are not created here, so they must already exist when Up runs.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241108195926_TaskModule")]
    public partial class TaskModule : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // RenameColumn changes only the name, and the stored values stay as they were, so data
            // that sat in PriorityValue is now read as ColorCode. No schema is given, so the
            // default schema is used.
            migrationBuilder.RenameColumn(
                name: "PriorityValue",
                table: "TaskPriorities",
                newName: "ColorCode");

            // Links shifts to work times, so a shift can have many work times and a work time can
            // belong to many shifts.
            migrationBuilder.CreateTable(
                name: "ShiftTimeWorks",
                columns: table => new
                {
                    ShiftId = table.Column<int>(type: "int", nullable: false),
                    WorkTimeId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key stops the same pair from being stored twice: if (ShiftId
                    // 2, WorkTimeId 7) exists, a second (2, 7) row fails, while (2, 8) is
                    // accepted.
                    table.PrimaryKey("PK_ShiftTimeWorks", x => new { x.ShiftId, x.WorkTimeId });
                    // Shifts lives in the Task schema, so the schema must be named here. Deleting
                    // a shift deletes its link rows.
                    table.ForeignKey(
                        name: "FK_ShiftTimeWorks_Shifts_ShiftId",
                        column: x => x.ShiftId,
                        principalSchema: "Task",
                        principalTable: "Shifts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // With no principalSchema, TbWorkTimes is resolved in the default schema, and
                    // the key targets its WorkTimeCode column, not an Id. Deleting a work time
                    // removes its rows here.
                    table.ForeignKey(
                        name: "FK_ShiftTimeWorks_TbWorkTimes_WorkTimeId",
                        column: x => x.WorkTimeId,
                        principalTable: "TbWorkTimes",
                        principalColumn: "WorkTimeCode",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "ShiftUsers",
                columns: table => new
                {
                    UserId = table.Column<int>(type: "int", nullable: false),
                    ShiftId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key puts UserId first, unlike ShiftTimeWorks, which puts the shift
                    // column first.
                    table.PrimaryKey("PK_ShiftUsers", x => new { x.UserId, x.ShiftId });
                    table.ForeignKey(
                        name: "FK_ShiftUsers_Shifts_ShiftId",
                        column: x => x.ShiftId,
                        principalSchema: "Task",
                        principalTable: "Shifts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // UserId refers to TbUsers.UserCode in the default schema, so removing a user
                    // drops that user's shift memberships.
                    table.ForeignKey(
                        name: "FK_ShiftUsers_TbUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "TbUsers",
                        principalColumn: "UserCode",
                        onDelete: ReferentialAction.Cascade);
                });

            // Records which users are assigned to a task master, one row per user and task master
            // pair.
            migrationBuilder.CreateTable(
                name: "TaskMasterAssignees",
                columns: table => new
                {
                    UserId = table.Column<int>(type: "int", nullable: false),
                    TaskMasterId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TaskMasterAssignees", x => new { x.UserId, x.TaskMasterId });
                    table.ForeignKey(
                        name: "FK_TaskMasterAssignees_TaskMasters_TaskMasterId",
                        column: x => x.TaskMasterId,
                        principalSchema: "Task",
                        principalTable: "TaskMasters",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_TaskMasterAssignees_TbUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "TbUsers",
                        principalColumn: "UserCode",
                        onDelete: ReferentialAction.Cascade);
                });

            // Has the same shape as TaskMasterAssignees but is a separate table, so a user can
            // follow a task master without being assigned to it, or can be both.
            migrationBuilder.CreateTable(
                name: "TaskMasterFollowers",
                columns: table => new
                {
                    UserId = table.Column<int>(type: "int", nullable: false),
                    TaskMasterId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TaskMasterFollowers", x => new { x.UserId, x.TaskMasterId });
                    table.ForeignKey(
                        name: "FK_TaskMasterFollowers_TaskMasters_TaskMasterId",
                        column: x => x.TaskMasterId,
                        principalSchema: "Task",
                        principalTable: "TaskMasters",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Both foreign keys cascade, so removing either the user or the task master
                    // also deletes the follower row.
                    table.ForeignKey(
                        name: "FK_TaskMasterFollowers_TbUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "TbUsers",
                        principalColumn: "UserCode",
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
