/*
 * Reverses this migration by dropping four tables one after another: ApprovalRequests, StoreItems,
 * ApprovalTypes and Stores.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddStoreTables : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "ApprovalRequests",
                schema: "Store");

            migrationBuilder.DropTable(
                name: "StoreItems",
                schema: "Store");

            // Unlike the other three tables, this one is dropped from the ApprovalTypes schema
            // rather than from Store.
            migrationBuilder.DropTable(
                name: "ApprovalTypes",
                schema: "ApprovalTypes");

            // Stores is the last of the four tables dropped.
            migrationBuilder.DropTable(
                name: "Stores",
                schema: "Store");
        }
    }
}
