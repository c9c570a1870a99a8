/*
 * Reverts one step of the Entity Framework Core schema history by undoing changes to the approval
 * and task tables. Down first removes the foreign keys that point at or leave from the tables and
 * columns being removed. It then drops those tables, indexes and columns, moves ApprovalRequests
 * into the Approval schema and renames columns and indexes back. Finally it restores the IsManual
 * flag and the ApprovalTypes table and rebuilds the foreign keys against them. Each step relies on
 * the earlier ones having run, so the order of calls cannot be freely rearranged.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class UpdateApprovalEntitiesModule : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Every foreign key is dropped before any table or column it involves is touched,
            // because SQL Server refuses to drop a table still referenced by a constraint or a
            // column still used by one.
            migrationBuilder.DropForeignKey(
                name: "FK_ApprovalRequests_ApprovalTransactionTypes_ApprovalTransactionTypeId",
                table: "ApprovalRequests");

            migrationBuilder.DropForeignKey(
                name: "FK_ApprovalRequests_Positions_PositionId",
                table: "ApprovalRequests");

            migrationBuilder.DropForeignKey(
                name: "FK_ApprovalRequestSteps_Positions_PositionId",
                schema: "Approval",
                table: "ApprovalRequestSteps");

            migrationBuilder.DropForeignKey(
                name: "FK_ApprovalSteps_ApprovalTransactionTypes_ApprovalTransactionTypeId",
                schema: "Approval",
                table: "ApprovalSteps");

            migrationBuilder.DropForeignKey(
                name: "FK_ApprovalSteps_Positions_PositionId",
                schema: "Approval",
                table: "ApprovalSteps");

            migrationBuilder.DropForeignKey(
                name: "FK_TaskMasters_Projects_ProjectId",
                schema: "Task",
                table: "TaskMasters");

            // ApprovalSettingSteps is removed before ApprovalSettings, so the step rows go first
            // and the settings table is dropped last of the pair.
            migrationBuilder.DropTable(
                name: "ApprovalSettingSteps",
                schema: "Approval");

            // Projects can be dropped only because FK_TaskMasters_Projects_ProjectId was removed
            // above.
            migrationBuilder.DropTable(
                name: "Projects",
                schema: "Task");

            migrationBuilder.DropTable(
                name: "ApprovalSettings",
                schema: "Approval");

            // ApprovalTransactionTypes is dropped after both foreign keys that referenced it were
            // removed at the start of Down.
            migrationBuilder.DropTable(
                name: "ApprovalTransactionTypes",
                schema: "Approval");

            // The index must be dropped before the ProjectId column, since SQL Server will not
            // drop a column that an index still covers.
            migrationBuilder.DropIndex(
                name: "IX_TaskMasters_ProjectId",
                schema: "Task",
                table: "TaskMasters");

            migrationBuilder.DropIndex(
                name: "IX_ApprovalRequests_ApprovalTransactionTypeId",
                table: "ApprovalRequests");

            migrationBuilder.DropColumn(
                name: "ProjectId",
                schema: "Task",
                table: "TaskMasters");

            migrationBuilder.DropColumn(
                name: "ApprovalTransactionTypeId",
                table: "ApprovalRequests");

            // Keeping the same table name and giving only newSchema moves ApprovalRequests into
            // the Approval schema, so every later call on this table passes schema "Approval".
            migrationBuilder.RenameTable(
                name: "ApprovalRequests",
                newName: "ApprovalRequests",
                newSchema: "Approval");

            // Renaming keeps the stored values, so the old PositionId data becomes ApproverUserId
            // data rather than being cleared.
            migrationBuilder.RenameColumn(
                name: "PositionId",
                schema: "Approval",
                table: "ApprovalSteps",
                newName: "ApproverUserId");

            migrationBuilder.RenameColumn(
                name: "ApprovalTransactionTypeId",
                schema: "Approval",
                table: "ApprovalSteps",
                newName: "ApprovalTypeId");

            // Index names are renamed separately from their columns, so they keep matching the
            // column they cover and the naming used by the rebuilt foreign keys.
            migrationBuilder.RenameIndex(
                name: "IX_ApprovalSteps_PositionId",
                schema: "Approval",
                table: "ApprovalSteps",
                newName: "IX_ApprovalSteps_ApproverUserId");

            migrationBuilder.RenameIndex(
                name: "IX_ApprovalSteps_ApprovalTransactionTypeId",
                schema: "Approval",
                table: "ApprovalSteps",
                newName: "IX_ApprovalSteps_ApprovalTypeId");

            migrationBuilder.RenameColumn(
                name: "PositionId",
                schema: "Approval",
                table: "ApprovalRequestSteps",
                newName: "ApproverUserId");

            migrationBuilder.RenameIndex(
                name: "IX_ApprovalRequestSteps_PositionId",
                schema: "Approval",
                table: "ApprovalRequestSteps",
                newName: "IX_ApprovalRequestSteps_ApproverUserId");

            migrationBuilder.RenameColumn(
                name: "PositionId",
                schema: "Approval",
                table: "ApprovalRequests",
                newName: "ApprovalTypeId");

            // The Details text is kept and simply reappears under the Title column.
            migrationBuilder.RenameColumn(
                name: "Details",
                schema: "Approval",
                table: "ApprovalRequests",
                newName: "Title");

            migrationBuilder.RenameIndex(
                name: "IX_ApprovalRequests_PositionId",
                schema: "Approval",
                table: "ApprovalRequests",
                newName: "IX_ApprovalRequests_ApprovalTypeId");

            // The column is non-nullable with a default of false, so every existing request gets
            // IsManual = false instead of the add failing on NULLs.
            migrationBuilder.AddColumn<bool>(
                name: "IsManual",
                schema: "Approval",
                table: "ApprovalRequests",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // ApprovalTypes is recreated empty, and its columns mirror the common audit fields:
            // creator, modifier, timestamps, and soft-delete and active flags.
            migrationBuilder.CreateTable(
                name: "ApprovalTypes",
                schema: "Approval",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CreatorId = table.Column<int>(type: "int", nullable: true),
                    LastModifierId = table.Column<int>(type: "int", nullable: true),
                    CreationTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Title = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    IsActive = table.Column<bool>(type: "bit", nullable: false),
                    LastModificationTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ApprovalFlowType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ActionType = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ApprovalTypes", x => x.Id);
                    // Both audit keys use NoAction because SQL Server rejects two cascading paths
                    // from one table to the same principal table TbUsers.
                    table.ForeignKey(
                        name: "FK_ApprovalTypes_TbUsers_CreatorId",
                        column: x => x.CreatorId,
                        principalTable: "TbUsers",
                        principalColumn: "UserCode",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_ApprovalTypes_TbUsers_LastModifierId",
                        column: x => x.LastModifierId,
                        principalTable: "TbUsers",
                        principalColumn: "UserCode",
                        onDelete: ReferentialAction.NoAction);
                });

            // These two indexes back the CreatorId and LastModifierId foreign keys so lookups and
            // checks against TbUsers avoid full scans.
            migrationBuilder.CreateIndex(
                name: "IX_ApprovalTypes_CreatorId",
                schema: "Approval",
                table: "ApprovalTypes",
                column: "CreatorId");

            migrationBuilder.CreateIndex(
                name: "IX_ApprovalTypes_LastModifierId",
                schema: "Approval",
                table: "ApprovalTypes",
                column: "LastModifierId");

            // Adding this constraint checks existing data, so every non-null ApprovalTypeId in
            // ApprovalRequests must already match an Id in the newly created ApprovalTypes table.
            migrationBuilder.AddForeignKey(
                name: "FK_ApprovalRequests_ApprovalTypes_ApprovalTypeId",
                schema: "Approval",
                table: "ApprovalRequests",
                column: "ApprovalTypeId",
                principalSchema: "Approval",
                principalTable: "ApprovalTypes",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // The renamed ApproverUserId values must match existing EmployeeCode values in
            // TbEmployee, or SQL Server rejects the constraint; deleting an employee cascades to
            // these step rows.
            migrationBuilder.AddForeignKey(
                name: "FK_ApprovalRequestSteps_TbEmployee_ApproverUserId",
                schema: "Approval",
                table: "ApprovalRequestSteps",
                column: "ApproverUserId",
                principalTable: "TbEmployee",
                principalColumn: "EmployeeCode",
                onDelete: ReferentialAction.Cascade);

            // Cascade means that removing an approval type also removes its ApprovalSteps rows.
            migrationBuilder.AddForeignKey(
                name: "FK_ApprovalSteps_ApprovalTypes_ApprovalTypeId",
                schema: "Approval",
                table: "ApprovalSteps",
                column: "ApprovalTypeId",
                principalSchema: "Approval",
                principalTable: "ApprovalTypes",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Like the request-step key, this depends on the former PositionId values in
            // ApprovalSteps being valid EmployeeCode values, and it cascades deletes from
            // TbEmployee.
            migrationBuilder.AddForeignKey(
                name: "FK_ApprovalSteps_TbEmployee_ApproverUserId",
                schema: "Approval",
                table: "ApprovalSteps",
                column: "ApproverUserId",
                principalTable: "TbEmployee",
                principalColumn: "EmployeeCode",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
