/*
 * Rolls back a schema migration by dropping the EmployeeTarget and TeamTarget tables from the hr
 * schema.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddTeamAndEmployeeTargetAndRemoveUnUseView : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a table deletes its rows, so rolling back loses any stored targets.
            migrationBuilder.DropTable(
                name: "EmployeeTarget",
                schema: "hr");

            migrationBuilder.DropTable(
                name: "TeamTarget",
                schema: "hr");
        }
    }
}
