/*
 * An Entity Framework Core migration that moves the unit reference on Sales.OfferOrderDetails from
 * Store.StoreItemUnit to Store.Units. Up drops the old foreign key, renames the column and its
 * index to UnitId, then adds a key to Units. Down runs the same four steps in mirror order to
 * restore the StoreItemUnitId link.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250326003716_unitChangeField")]
    public partial class unitChangeField : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old constraint points at a different principal table, so it is dropped before
            // the column it covers is renamed.
            migrationBuilder.DropForeignKey(
                name: "FK_OfferOrderDetails_StoreItemUnit_StoreItemUnitId",
                schema: "Sales",
                table: "OfferOrderDetails");

            // Renaming keeps the existing values in each row, which the key added below then ties
            // to Units ids.
            migrationBuilder.RenameColumn(
                name: "StoreItemUnitId",
                schema: "Sales",
                table: "OfferOrderDetails",
                newName: "UnitId");

            // The index is renamed to match the new column.
            migrationBuilder.RenameIndex(
                name: "IX_OfferOrderDetails_StoreItemUnitId",
                schema: "Sales",
                table: "OfferOrderDetails",
                newName: "IX_OfferOrderDetails_UnitId");

            // Cascade means deleting a Units row also deletes the order details that reference it.
            migrationBuilder.AddForeignKey(
                name: "FK_OfferOrderDetails_Units_UnitId",
                schema: "Sales",
                table: "OfferOrderDetails",
                column: "UnitId",
                principalSchema: "Store",
                principalTable: "Units",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The new key is dropped first, so the column can be renamed back.
            migrationBuilder.DropForeignKey(
                name: "FK_OfferOrderDetails_Units_UnitId",
                schema: "Sales",
                table: "OfferOrderDetails");

            migrationBuilder.RenameColumn(
                name: "UnitId",
                schema: "Sales",
                table: "OfferOrderDetails",
                newName: "StoreItemUnitId");

            migrationBuilder.RenameIndex(
                name: "IX_OfferOrderDetails_UnitId",
                schema: "Sales",
                table: "OfferOrderDetails",
                newName: "IX_OfferOrderDetails_StoreItemUnitId");

            // This restores the original cascading key to StoreItemUnit.
            migrationBuilder.AddForeignKey(
                name: "FK_OfferOrderDetails_StoreItemUnit_StoreItemUnitId",
                schema: "Sales",
                table: "OfferOrderDetails",
                column: "StoreItemUnitId",
                principalSchema: "Store",
                principalTable: "StoreItemUnit",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
