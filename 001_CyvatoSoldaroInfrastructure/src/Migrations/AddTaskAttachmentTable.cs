/*
 * Entity Framework Core migration that, going up, adds three columns to the Task.TaskMasters
 * table, creates a Task.TaskAttachments table in which each row belongs to one task master,
 * indexes both foreign-key columns, and links TaskMasters.AgentId to TbAgent.AgentCode. Down
 * undoes these steps, removing the agent foreign key before the index and columns it depends on.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250107220556_AddTaskAttachmentTable")]
    public partial class AddTaskAttachmentTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<int>(
                name: "AgentId",
                schema: "Task",
                table: "TaskMasters",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Response",
                schema: "Task",
                table: "TaskMasters",
                type: "nvarchar(max)",
                nullable: true);

            // TaskType is not nullable, so the default of 0 is what existing rows receive when the
            // column is added; SQL Server rejects a NOT NULL column without a default on a table
            // that already holds rows.
            migrationBuilder.AddColumn<int>(
                name: "TaskType",
                schema: "Task",
                table: "TaskMasters",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Id is an identity column starting at 1 and increasing by 1.
            migrationBuilder.CreateTable(
                name: "TaskAttachments",
                schema: "Task",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Location = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TaskMasterId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TaskAttachments", x => x.Id);
                    // With cascade delete, removing a task master row also removes all of its
                    // attachment rows.
                    table.ForeignKey(
                        name: "FK_TaskAttachments_TaskMasters_TaskMasterId",
                        column: x => x.TaskMasterId,
                        principalSchema: "Task",
                        principalTable: "TaskMasters",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateIndex(
                name: "IX_TaskMasters_AgentId",
                schema: "Task",
                table: "TaskMasters",
                column: "AgentId");

            migrationBuilder.CreateIndex(
                name: "IX_TaskAttachments_TaskMasterId",
                schema: "Task",
                table: "TaskAttachments",
                column: "TaskMasterId");

            // The key comes after AgentId and its index exist. Because AgentId is nullable, a task
            // with no agent still satisfies it. With no principal schema given, TbAgent is looked
            // up in the default schema.
            migrationBuilder.AddForeignKey(
                name: "FK_TaskMasters_TbAgent_AgentId",
                schema: "Task",
                table: "TaskMasters",
                column: "AgentId",
                principalTable: "TbAgent",
                principalColumn: "AgentCode");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint is dropped first because SQL Server will not drop the AgentId column
            // while a foreign key still uses it.
            migrationBuilder.DropForeignKey(
                name: "FK_TaskMasters_TbAgent_AgentId",
                schema: "Task",
                table: "TaskMasters");

            migrationBuilder.DropTable(
                name: "TaskAttachments",
                schema: "Task");

            // The index on AgentId must also be removed before the column itself can be dropped.
            migrationBuilder.DropIndex(
                name: "IX_TaskMasters_AgentId",
                schema: "Task",
                table: "TaskMasters");

            migrationBuilder.DropColumn(
                name: "AgentId",
                schema: "Task",
                table: "TaskMasters");

            migrationBuilder.DropColumn(
                name: "Response",
                schema: "Task",
                table: "TaskMasters");

            migrationBuilder.DropColumn(
                name: "TaskType",
                schema: "Task",
                table: "TaskMasters");
        }
    }
}
