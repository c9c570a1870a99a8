/*
 * Reverts a schema change on the ReviewCRMs table by removing its CRM foreign key, that key's
 * index and the CRMId, CRMUserId and IsSelfGenerated columns.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using Cyvato.Soldaro.Infrastructure.Data;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    public partial class CRMReviewTables : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key and index go first because both depend on CRMId, which is dropped
            // below.
            migrationBuilder.DropForeignKey(
                name: "FK_ReviewCRMs_CRMs_CRMId",
                table: "ReviewCRMs");

            migrationBuilder.DropIndex(
                name: "IX_ReviewCRMs_CRMId",
                table: "ReviewCRMs");

            // Dropping these columns discards their stored values in every row.
            migrationBuilder.DropColumn(
                name: "CRMId",
                table: "ReviewCRMs");

            migrationBuilder.DropColumn(
                name: "CRMUserId",
                table: "ReviewCRMs");

            migrationBuilder.DropColumn(
                name: "IsSelfGenerated",
                table: "ReviewCRMs");
        }
    }
}
