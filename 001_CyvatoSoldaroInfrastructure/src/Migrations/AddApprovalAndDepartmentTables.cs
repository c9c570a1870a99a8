/*
 * Down undoes this migration's schema change. It unlinks TbUsers from departments and drops the
 * department and approval-step tables. It makes the two Leads integer columns required again with
 * a default of 0. It then restores the nullable approver and rejecter user columns on
 * ApprovalRequests, with indexes and foreign keys to TbUsers.UserCode. Constraints are removed
 * before the tables and columns they depend on, and columns are added before the indexes and keys
 * that use them.
 */
#nullable disable
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    public partial class AddApprovalAndDepartmentTables : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key from TbUsers.DepartmentId to Departments must go first; dropping
            // hr.Departments while TbUsers still references it would fail.
            migrationBuilder.DropForeignKey(
                name: "FK_TbUsers_Departments_DepartmentId",
                table: "TbUsers");

            migrationBuilder.DropTable(
                name: "ApprovalRequestSteps",
                schema: "Approval");

            migrationBuilder.DropTable(
                name: "Departments",
                schema: "hr");

            migrationBuilder.DropTable(
                name: "ApprovalSteps",
                schema: "Approval");

            // SQL Server will not drop a column that an index still covers, so the index is
            // removed before DepartmentId.
            migrationBuilder.DropIndex(
                name: "IX_TbUsers_DepartmentId",
                table: "TbUsers");

            migrationBuilder.DropColumn(
                name: "DepartmentId",
                table: "TbUsers");

            // No nullable argument means the column becomes NOT NULL again, leaving oldNullable
            // true as the state being reverted.
            migrationBuilder.AlterColumn<int>(
                name: "VIPNumber",
                schema: "crm",
                table: "Leads",
                type: "int",
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            migrationBuilder.AlterColumn<int>(
                name: "DiscuontPercentage",
                schema: "crm",
                table: "Leads",
                type: "int",
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Added as nullable so existing rows get null here, which the foreign keys below
            // accept.
            migrationBuilder.AddColumn<int>(
                name: "UserApproveId",
                schema: "Approval",
                table: "ApprovalRequests",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "UserRejectId",
                schema: "Approval",
                table: "ApprovalRequests",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_ApprovalRequests_UserApproveId",
                schema: "Approval",
                table: "ApprovalRequests",
                column: "UserApproveId");

            migrationBuilder.CreateIndex(
                name: "IX_ApprovalRequests_UserRejectId",
                schema: "Approval",
                table: "ApprovalRequests",
                column: "UserRejectId");

            // No onDelete is given, so these keys use the provider's default referential action.
            migrationBuilder.AddForeignKey(
                name: "FK_ApprovalRequests_TbUsers_UserApproveId",
                schema: "Approval",
                table: "ApprovalRequests",
                column: "UserApproveId",
                principalTable: "TbUsers",
                principalColumn: "UserCode");

            migrationBuilder.AddForeignKey(
                name: "FK_ApprovalRequests_TbUsers_UserRejectId",
                schema: "Approval",
                table: "ApprovalRequests",
                column: "UserRejectId",
                principalTable: "TbUsers",
                principalColumn: "UserCode");
        }
    }
}
