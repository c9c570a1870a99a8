/*
 * Undoes a schema change by removing the ItemGroup, StoreItemUnit and Units tables from the Store
 * schema, along with the group links on StoreItems and TbAgent. The steps run in dependency order:
 * foreign keys first, then tables, then indexes, and last the columns those indexes cover.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddStoresTablesAndItem : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This constraint points at ItemGroup, so it has to go before that table is dropped
            // below.
            migrationBuilder.DropForeignKey(
                name: "FK_StoreItems_ItemGroup_ItemGroupId",
                schema: "Store",
                table: "StoreItems");

            // Only the constraint is dropped here; the ClientGroups table itself is left in place.
            migrationBuilder.DropForeignKey(
                name: "FK_TbAgent_ClientGroups_ClientGroupId",
                table: "TbAgent");

            migrationBuilder.DropTable(
                name: "ItemGroup",
                schema: "Store");

            migrationBuilder.DropTable(
                name: "StoreItemUnit",
                schema: "Store");

            migrationBuilder.DropTable(
                name: "Units",
                schema: "Store");

            // Each group column's index is removed before that column is dropped.
            migrationBuilder.DropIndex(
                name: "IX_TbAgent_ClientGroupId",
                table: "TbAgent");

            migrationBuilder.DropIndex(
                name: "IX_StoreItems_ItemGroupId",
                schema: "Store",
                table: "StoreItems");

            migrationBuilder.DropColumn(
                name: "ClientGroupId",
                table: "TbAgent");

            migrationBuilder.DropColumn(
                name: "ItemGroupId",
                schema: "Store",
                table: "StoreItems");
        }
    }
}
