/*
 * Adds an optional link from each offer order master row in the Sales schema to a cancel reason.
 * Up adds a nullable int column, indexes it, and ties it by foreign key to the cancel reason
 * table's code column. Down removes those three objects in reverse order.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20250325164945_AddCancelReasonForOfferOrder")]
    public partial class AddCancelReasonForOfferOrder : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows take no value and stay valid when the column appears.
            migrationBuilder.AddColumn<int>(
                name: "CancelReasonId",
                schema: "Sales",
                table: "OfferOrderMasters",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_OfferOrderMasters_CancelReasonId",
                schema: "Sales",
                table: "OfferOrderMasters",
                column: "CancelReasonId");

            // With NoAction, the database refuses to delete a cancel reason that rows still
            // reference, rather than cascading or clearing the column.
            migrationBuilder.AddForeignKey(
                name: "FK_OfferOrderMasters_TbCancelReason_CancelReasonId",
                schema: "Sales",
                table: "OfferOrderMasters",
                column: "CancelReasonId",
                principalTable: "TbCancelReason",
                principalColumn: "CancelReasonCode",
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key and the index depend on the column, so they are dropped before it.
            migrationBuilder.DropForeignKey(
                name: "FK_OfferOrderMasters_TbCancelReason_CancelReasonId",
                schema: "Sales",
                table: "OfferOrderMasters");

            migrationBuilder.DropIndex(
                name: "IX_OfferOrderMasters_CancelReasonId",
                schema: "Sales",
                table: "OfferOrderMasters");

            migrationBuilder.DropColumn(
                name: "CancelReasonId",
                schema: "Sales",
                table: "OfferOrderMasters");
        }
    }
}
