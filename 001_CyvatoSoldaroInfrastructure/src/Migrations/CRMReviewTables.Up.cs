/*
 * Adds three required columns to the ReviewCRMs table, then indexes CRMId and makes it a foreign
 * key to CRMs.Id. The columns must exist before the index and key that refer to them, so the order
 * of the steps matters.
 */
using System;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241214113855_CRMReviewTables")]
    public partial class CRMReviewTables : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is not nullable, rows already in ReviewCRMs need a value, and the
            // defaultValue supplies it.
            migrationBuilder.AddColumn<System.Guid>(
                name: "CRMUserId",
                table: "ReviewCRMs",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new System.Guid("00000000-0000-0000-0000-000000000000"));

            // Existing rows are marked false.
            migrationBuilder.AddColumn<bool>(
                name: "IsSelfGenerated",
                table: "ReviewCRMs",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<Guid>(
                name: "CRMId",
                table: "ReviewCRMs",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: Guid.Parse("00000000-0000-0000-0000-000000000000"));

            // This runs only after CRMId has been added, because the index is built on that
            // column.
            migrationBuilder.CreateIndex(
                name: "IX_ReviewCRMs_CRMId",
                table: "ReviewCRMs",
                column: "CRMId");

            // With cascade, deleting a CRMs row also deletes every ReviewCRMs row whose CRMId
            // points to it.
            migrationBuilder.AddForeignKey(
                name: "FK_ReviewCRMs_CRMs_CRMId",
                table: "ReviewCRMs",
                column: "CRMId",
                principalTable: "CRMs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }


    }
}
