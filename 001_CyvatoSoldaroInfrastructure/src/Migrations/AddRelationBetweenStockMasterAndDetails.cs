/*
 * Links each StockingDetails row to one StockingMasters row in the Store schema. Up adds the
 * reference column, indexes it and adds the foreign key; Down removes these in reverse order.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250121185703_AddRelationBetweenStockMasterAndDetails")]
    public partial class AddRelationBetweenStockMasterAndDetails : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing detail rows get 0, so the foreign key below can only be added if no rows
            // exist or a StockingMasters row with Id 0 exists.
            migrationBuilder.AddColumn<int>(
                name: "StockingMasterId",
                schema: "Store",
                table: "StockingDetails",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Indexes the referencing column so lookups of a master's details, and cascading
            // deletes, avoid a full scan.
            migrationBuilder.CreateIndex(
                name: "IX_StockingDetails_StockingMasterId",
                schema: "Store",
                table: "StockingDetails",
                column: "StockingMasterId");

            // With Cascade, deleting a StockingMasters row also deletes every detail row pointing
            // to it.
            migrationBuilder.AddForeignKey(
                name: "FK_StockingDetails_StockingMasters_StockingMasterId",
                schema: "Store",
                table: "StockingDetails",
                column: "StockingMasterId",
                principalSchema: "Store",
                principalTable: "StockingMasters",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint is dropped first because it depends on the column dropped last.
            migrationBuilder.DropForeignKey(
                name: "FK_StockingDetails_StockingMasters_StockingMasterId",
                schema: "Store",
                table: "StockingDetails");

            migrationBuilder.DropIndex(
                name: "IX_StockingDetails_StockingMasterId",
                schema: "Store",
                table: "StockingDetails");

            migrationBuilder.DropColumn(
                name: "StockingMasterId",
                schema: "Store",
                table: "StockingDetails");
        }
    }
}
