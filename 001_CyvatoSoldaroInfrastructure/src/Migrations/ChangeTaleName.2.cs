using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241123154443_ChangeTaleName")]
    public partial class ChangeTaleName : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The primary key name includes the table name, so it is dropped before the rename and
            // recreated under the new name afterwards; renaming the table alone would leave the
            // key named PK_AdminActions.
            migrationBuilder.DropPrimaryKey(
                name: "PK_AdminActions",
                table: "AdminActions");

            migrationBuilder.RenameTable(
                name: "AdminActions",
                newName: "AdminAction");

            migrationBuilder.AddPrimaryKey(
                name: "PK_AdminAction",
                table: "AdminAction",
                column: "id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up in mirror order: drop the key, rename back, then restore the plural key
            // name so the schema matches its state before Up.
            migrationBuilder.DropPrimaryKey(
                name: "PK_AdminAction",
                table: "AdminAction");

            migrationBuilder.RenameTable(
                name: "AdminAction",
                newName: "AdminActions");

            migrationBuilder.AddPrimaryKey(
                name: "PK_AdminActions",
                table: "AdminActions",
                column: "id");
        }
    }
}
