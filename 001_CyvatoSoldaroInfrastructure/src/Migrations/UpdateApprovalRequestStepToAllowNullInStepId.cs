/*
 * Moves the ApprovalRequests table into the Approval schema and makes
 * ApprovalRequestSteps.ApprovalStepId nullable, so a request step need not reference an approval
 * step. Up and Down use the same order: drop the foreign key, move the table, alter the column,
 * then recreate the key on the changed column.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using Cyvato.Soldaro.Infrastructure.Data;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250308115530_UpdateApprovalRequestStepToAllowNullInStepId")]
    public partial class UpdateApprovalRequestStepToAllowNullInStepId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The key is removed before the column is redefined and re-added afterwards, so no
            // constraint exists on the column while it is altered.
            migrationBuilder.DropForeignKey(
                name: "FK_ApprovalRequestSteps_ApprovalSteps_ApprovalStepId",
                table: "ApprovalRequestSteps",
                schema: "Approval");

            // Keeping the same name and setting only newSchema moves the table into Approval
            // without renaming it.
            migrationBuilder.RenameTable(
                name: "ApprovalRequests",
                newName: "ApprovalRequests",
                newSchema: "Approval");

            migrationBuilder.AlterColumn<int>(
                name: "ApprovalStepId",
                schema: "Approval",
                table: "ApprovalRequestSteps",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // With no onDelete given, deleting an approval step no longer cascades to its request
            // steps as it did before.
            migrationBuilder.AddForeignKey(
                name: "FK_ApprovalRequestSteps_ApprovalSteps_ApprovalStepId",
                schema: "Approval",
                table: "ApprovalRequestSteps",
                column: "ApprovalStepId",
                principalSchema: "Approval",
                principalTable: "ApprovalSteps",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_ApprovalRequestSteps_ApprovalSteps_ApprovalStepId",
                table: "ApprovalRequestSteps",
                schema: "Approval");

            // With no newSchema, the table goes back to the database's default schema.
            migrationBuilder.RenameTable(
                name: "ApprovalRequests",
                schema: "Approval",
                newName: "ApprovalRequests");

            // Going back to non-null, defaultValue 0 supplies a value for the column where a row
            // would otherwise hold null.
            migrationBuilder.AlterColumn<int>(
                name: "ApprovalStepId",
                schema: "Approval",
                table: "ApprovalRequestSteps",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Restores cascade delete, so removing an approval step also removes the request steps
            // that reference it.
            migrationBuilder.AddForeignKey(
                name: "FK_ApprovalRequestSteps_ApprovalSteps_ApprovalStepId",
                schema: "Approval",
                table: "ApprovalRequestSteps",
                column: "ApprovalStepId",
                principalSchema: "Approval",
                principalTable: "ApprovalSteps",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
