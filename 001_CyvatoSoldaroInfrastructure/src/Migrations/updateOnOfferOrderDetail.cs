/*
 * Moves the sales order-detail and shipping-truck foreign keys onto different principal tables. Up
 * drops the two old constraints, drops ShippingTruckCities.Id, renames
 * OfferOrderDetails.StoreItemId to ItemId with its index, and makes TruckDriverId required. It
 * then adds constraints to TbService and TbEmployee. Down undoes these steps in reverse order,
 * dropping the new keys before restoring the old columns and constraints.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250323153936_updateOnOfferOrderDetail")]
    public partial class updateOnOfferOrderDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both old constraints are dropped first, because the columns they cover are renamed
            // or altered below and then tied to different principal tables.
            migrationBuilder.DropForeignKey(
                name: "FK_OfferOrderDetails_StoreItems_StoreItemId",
                table: "OfferOrderDetails",
                schema: "Sales");

            migrationBuilder.DropForeignKey(
                name: "FK_ShippingTrucks_TruckDriveres_TruckDriverId",
                table: "ShippingTrucks",
                schema: "Sales");

            // The existing Id values are discarded here; Down can only recreate the column, not
            // the values.
            migrationBuilder.DropColumn(
                name: "Id",
                table: "ShippingTruckCities",
                schema: "Sales");

            // A rename keeps the stored values, so existing detail rows keep their key numbers
            // under the new column name.
            migrationBuilder.RenameColumn(
                name: "StoreItemId",
                table: "OfferOrderDetails",
                newName: "ItemId",
                schema: "Sales");

            // The index is renamed separately so its name follows the IX_Table_Column pattern for
            // the new column.
            migrationBuilder.RenameIndex(
                name: "IX_OfferOrderDetails_StoreItemId",
                table: "OfferOrderDetails",
                newName: "IX_OfferOrderDetails_ItemId",
                schema: "Sales");

            // The column changes from nullable to required, and defaultValue 0 supplies the value
            // the database needs for the column when it becomes non-nullable.
            migrationBuilder.AlterColumn<int>(
                name: "TruckDriverId",
                table: "ShippingTrucks",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true,
                schema: "Sales");

            // ItemId now points at TbService.ServiceCode; no principalSchema is given, unlike the
            // Store and Sales schemas named for the constraints that Down restores.
            migrationBuilder.AddForeignKey(
                name: "FK_OfferOrderDetails_TbService_ItemId",
                table: "OfferOrderDetails",
                column: "ItemId",
                principalTable: "TbService",
                schema: "Sales",
                principalColumn: "ServiceCode",
                onDelete: ReferentialAction.Cascade);

            // Cascade means deleting a TbEmployee row also deletes the trucks whose TruckDriverId
            // matches it.
            migrationBuilder.AddForeignKey(
                name: "FK_ShippingTrucks_TbEmployee_TruckDriverId",
                table: "ShippingTrucks",
                column: "TruckDriverId",
                principalTable: "TbEmployee",
                schema: "Sales",
                principalColumn: "EmployeeCode",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The new constraints are dropped before the rename and type change, mirroring the
            // order in Up.
            migrationBuilder.DropForeignKey(
                name: "FK_OfferOrderDetails_TbService_ItemId",
                table: "OfferOrderDetails",
                schema: "Sales");

            migrationBuilder.DropForeignKey(
                name: "FK_ShippingTrucks_TbEmployee_TruckDriverId",
                table: "ShippingTrucks",
                schema: "Sales");

            migrationBuilder.RenameColumn(
                name: "ItemId",
                table: "OfferOrderDetails",
                newName: "StoreItemId",
                schema: "Sales");

            migrationBuilder.RenameIndex(
                name: "IX_OfferOrderDetails_ItemId",
                table: "OfferOrderDetails",
                newName: "IX_OfferOrderDetails_StoreItemId",
                schema: "Sales");

            // Making the column nullable again needs no default, since every existing value stays
            // valid.
            migrationBuilder.AlterColumn<int>(
                name: "TruckDriverId",
                table: "ShippingTrucks",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int",
                schema: "Sales");

            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "ShippingTruckCities",
                type: "int",
                nullable: false,
                defaultValue: 0,
                schema: "Sales");

            migrationBuilder.AddForeignKey(
                name: "FK_OfferOrderDetails_StoreItems_StoreItemId",
                table: "OfferOrderDetails",
                column: "StoreItemId",
                principalTable: "StoreItems",
                schema: "Sales",
                principalSchema: "Store",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // The old driver key returns with NoAction, so deleting a driver is blocked while
            // trucks still reference it, unlike the Cascade rule used in Up.
            migrationBuilder.AddForeignKey(
                name: "FK_ShippingTrucks_TruckDriveres_TruckDriverId",
                table: "ShippingTrucks",
                column: "TruckDriverId",
                principalTable: "TruckDriveres",
                schema: "Sales",
                principalSchema: "Sales",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
