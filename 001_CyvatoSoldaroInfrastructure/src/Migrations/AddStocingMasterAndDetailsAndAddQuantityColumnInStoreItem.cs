/*
 * Rolls back a database schema change when this migration is reverted: it drops the stocking
 * tables, removes StoreItems.Quantity, and moves the two approval tables out of the Approval
 * schema into the schemas it names.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    public partial class AddStocingMasterAndDetailsAndAddQuantityColumnInStoreItem : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "StockingDetails",
                schema: "Store");

            migrationBuilder.DropTable(
                name: "StockingMasters",
                schema: "Store");

            migrationBuilder.DropColumn(
                name: "Quantity",
                table: "StoreItems",
                schema: "Store");

            // Creates the target schema first, so the rename below has a schema to move the table
            // into.
            migrationBuilder.EnsureSchema(
                name: "ApprovalTypes");

            migrationBuilder.RenameTable(
                name: "ApprovalTypes",
                schema: "Approval",
                newName: "ApprovalTypes",
                newSchema: "ApprovalTypes");

            // Unlike ApprovalTypes, this table goes into the Store schema.
            migrationBuilder.RenameTable(
                name: "ApprovalRequests",
                schema: "Approval",
                newName: "ApprovalRequests",
                newSchema: "Store");
        }
    }
}
