/*
 * Reverts an Entity Framework Core migration: Down drops eight tables from the Management schema,
 * then removes the RecurringIntervals column from JobSchedules.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddPermissionTables : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each table is dropped in its own step, in this order; a table that another table
            // still references by foreign key can't be dropped, so any reordering must keep
            // referencing tables first.
            migrationBuilder.DropTable(
                name: "ClaimAppView",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "ClaimsApp",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "LanguageKeysView",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "LanguageTexts",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "LanguageKeys",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "Languages",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "ScreensApp",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "ModulesApp",
                schema: "Management");

            // No schema is given here, so JobSchedules resolves to the default schema, not
            // Management.
            migrationBuilder.DropColumn(
                name: "RecurringIntervals",
                table: "JobSchedules");
        }
    }
}
