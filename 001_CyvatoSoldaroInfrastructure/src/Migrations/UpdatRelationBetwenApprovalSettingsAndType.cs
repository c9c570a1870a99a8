/*
 * Makes ApprovalTransactionTypeId unique in Approval.ApprovalSettings, so each transaction type
 * can have at most one settings row. Up and Down swap a plain index and a unique index under the
 * same name.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250314125808_UpdatRelationBetwenApprovalSettingsAndType")]
    public partial class UpdatRelationBetwenApprovalSettingsAndType : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old index has to be dropped first because the new one reuses its name.
            migrationBuilder.DropIndex(
                name: "IX_ApprovalSettings_ApprovalTransactionTypeId",
                schema: "Approval",
                table: "ApprovalSettings");

            // If existing rows already share a transaction type id, building this unique index
            // fails.
            migrationBuilder.CreateIndex(
                name: "IX_ApprovalSettings_ApprovalTransactionTypeId",
                schema: "Approval",
                table: "ApprovalSettings",
                column: "ApprovalTransactionTypeId",
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_ApprovalSettings_ApprovalTransactionTypeId",
                schema: "Approval",
                table: "ApprovalSettings");

            // Without the unique flag, several settings rows can share a type again.
            migrationBuilder.CreateIndex(
                name: "IX_ApprovalSettings_ApprovalTransactionTypeId",
                schema: "Approval",
                table: "ApprovalSettings",
                column: "ApprovalTransactionTypeId");
        }
    }
}
