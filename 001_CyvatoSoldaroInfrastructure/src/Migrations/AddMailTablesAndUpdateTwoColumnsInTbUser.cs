/*
 * Rolling back this migration drops the Mails table from the Media schema and removes the
 * ExpireDateCode and ForgetPasswordCode columns from TbUsers.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddMailTablesAndUpdateTwoColumnsInTbUser : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Mails",
                schema: "Media");

            // No schema is passed here, so the column is dropped from TbUsers in the default
            // schema, not in Media.
            migrationBuilder.DropColumn(
                name: "ExpireDateCode",
                table: "TbUsers");

            migrationBuilder.DropColumn(
                name: "ForgetPasswordCode",
                table: "TbUsers");
        }
    }
}
