/*
 * Rolls the database back by dropping the CallCenter and Leads tables from the crm schema, which
 * discards all their rows.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class LeadsAndCallCenterTables : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The schema is named because without it the table is looked up in the default schema.
            migrationBuilder.DropTable(
                name: "CallCenter",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "Leads",
                schema: "crm");
        }
    }
}
