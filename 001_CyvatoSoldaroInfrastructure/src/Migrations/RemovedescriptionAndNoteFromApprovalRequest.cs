/*
 * EF Core migration for AppDbContext that removes the Description and Notes columns from the
 * Approval.ApprovalRequests table, and re-adds both when rolled back.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250227185615_RemovedescriptionAndNoteFromApprovalRequest")]
    public partial class RemovedescriptionAndNoteFromApprovalRequest : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards its stored values, and Down recreates only the columns,
            // so after a rollback every existing row holds null in both.
            migrationBuilder.DropColumn(
                name: "Description",
                schema: "Approval",
                table: "ApprovalRequests");

            migrationBuilder.DropColumn(
                name: "Notes",
                schema: "Approval",
                table: "ApprovalRequests");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Adding the column as nullable lets existing rows take it without a default value.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                schema: "Approval",
                table: "ApprovalRequests",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Notes",
                schema: "Approval",
                table: "ApprovalRequests",
                type: "nvarchar(max)",
                nullable: true);
        }
    }
}
