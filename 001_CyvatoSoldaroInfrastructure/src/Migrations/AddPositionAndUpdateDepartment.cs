/*
 * Reverts the schema change that introduces a Positions table and reshapes hr.Departments, putting
 * Departments back to referencing TbUsers directly. Down first drops every foreign key touching
 * the changed columns, which frees the Positions table to be dropped and the Departments indexes
 * and columns to be removed or renamed. Columns are then renamed and added before any index or
 * constraint names them, and the foreign keys to TbUsers are added last, once all their columns
 * exist.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddPositionAndUpdateDepartment : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped first: a constraint that still references a column or table
            // blocks the later renames, index drops and table drop.
            migrationBuilder.DropForeignKey(
                name: "FK_ApprovalRequestSteps_TbEmployee_ApproverUserId",
                schema: "Approval",
                table: "ApprovalRequestSteps");

            migrationBuilder.DropForeignKey(
                name: "FK_ApprovalSteps_TbEmployee_ApproverUserId",
                schema: "Approval",
                table: "ApprovalSteps");

            migrationBuilder.DropForeignKey(
                name: "FK_Departments_Departments_ParentDepartmentId",
                schema: "hr",
                table: "Departments");

            // This is the only key shown pointing at Positions, so it must be gone before
            // Positions can be dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_Departments_Positions_HeadOfDepartmentId",
                schema: "hr",
                table: "Departments");

            migrationBuilder.DropForeignKey(
                name: "FK_Departments_TbUsers_CreatorId",
                schema: "hr",
                table: "Departments");

            migrationBuilder.DropForeignKey(
                name: "FK_Departments_TbUsers_LastModifierId",
                schema: "hr",
                table: "Departments");

            migrationBuilder.DropTable(
                name: "Positions",
                schema: "hr");

            migrationBuilder.DropIndex(
                name: "IX_Departments_CreatorId",
                schema: "hr",
                table: "Departments");

            migrationBuilder.DropIndex(
                name: "IX_Departments_LastModifierId",
                schema: "hr",
                table: "Departments");

            migrationBuilder.DropIndex(
                name: "IX_Departments_ParentDepartmentId",
                schema: "hr",
                table: "Departments");

            // A rename keeps each row's value, so former parent department ids become ManagerId
            // values; the foreign key added to this column later needs each non-null value to
            // match a TbUsers.UserCode.
            migrationBuilder.RenameColumn(
                name: "ParentDepartmentId",
                schema: "hr",
                table: "Departments",
                newName: "ManagerId");

            migrationBuilder.RenameColumn(
                name: "HeadOfDepartmentId",
                schema: "hr",
                table: "Departments",
                newName: "LastModifierUserCode");

            // The index moves with its column, so it is renamed rather than dropped and rebuilt.
            migrationBuilder.RenameIndex(
                name: "IX_Departments_HeadOfDepartmentId",
                schema: "hr",
                table: "Departments",
                newName: "IX_Departments_LastModifierUserCode");

            // No schema is given, so TbUsers is in the database's default schema, unlike the hr
            // and Approval tables here.
            migrationBuilder.AddColumn<int>(
                name: "DepartmentId",
                table: "TbUsers",
                type: "int",
                nullable: true);

            // Nullable, so existing Departments rows get NULL rather than needing a default value.
            migrationBuilder.AddColumn<int>(
                name: "CreatorUserCode",
                schema: "hr",
                table: "Departments",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_TbUsers_DepartmentId",
                table: "TbUsers",
                column: "DepartmentId");

            migrationBuilder.CreateIndex(
                name: "IX_Departments_CreatorUserCode",
                schema: "hr",
                table: "Departments",
                column: "CreatorUserCode");

            // The filter applies uniqueness only to non-null values. A user can manage at most one
            // department, while any number of departments may have no manager.
            migrationBuilder.CreateIndex(
                name: "IX_Departments_ManagerId",
                schema: "hr",
                table: "Departments",
                column: "ManagerId",
                unique: true,
                filter: "[ManagerId] IS NOT NULL");

            // Cascade means deleting a user also deletes the approval request steps that name them
            // as approver.
            migrationBuilder.AddForeignKey(
                name: "FK_ApprovalRequestSteps_TbUsers_ApproverUserId",
                schema: "Approval",
                table: "ApprovalRequestSteps",
                column: "ApproverUserId",
                principalTable: "TbUsers",
                principalColumn: "UserCode",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_ApprovalSteps_TbUsers_ApproverUserId",
                schema: "Approval",
                table: "ApprovalSteps",
                column: "ApproverUserId",
                principalTable: "TbUsers",
                principalColumn: "UserCode",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Departments_TbUsers_CreatorUserCode",
                schema: "hr",
                table: "Departments",
                column: "CreatorUserCode",
                principalTable: "TbUsers",
                principalColumn: "UserCode");

            migrationBuilder.AddForeignKey(
                name: "FK_Departments_TbUsers_LastModifierUserCode",
                schema: "hr",
                table: "Departments",
                column: "LastModifierUserCode",
                principalTable: "TbUsers",
                principalColumn: "UserCode");

            // Restrict stops deletion of a user who is still some department's manager; ManagerId
            // must be cleared or reassigned first.
            migrationBuilder.AddForeignKey(
                name: "FK_Departments_TbUsers_ManagerId",
                schema: "hr",
                table: "Departments",
                column: "ManagerId",
                principalTable: "TbUsers",
                principalColumn: "UserCode",
                onDelete: ReferentialAction.Restrict);

            // SetNull clears DepartmentId on a department's users when it is deleted, instead of
            // blocking the delete or removing the users.
            migrationBuilder.AddForeignKey(
                name: "FK_TbUsers_Departments_DepartmentId",
                table: "TbUsers",
                column: "DepartmentId",
                principalSchema: "hr",
                principalTable: "Departments",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);
        }
    }
}
