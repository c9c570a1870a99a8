/*
 * Adds two columns to the TbOrder table through an Entity Framework Core migration: a required
 * integer TeamStatus and optional TeamStatusNotes text; Down drops both to undo Up.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241225194809_AddEnumStatusIntoOrder")]
    public partial class AddEnumStatusIntoOrder : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of 0 fills it for every existing order
            // row.
            migrationBuilder.AddColumn<int>(
                name: "TeamStatus",
                table: "TbOrder",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Nullable, so existing rows keep null notes.
            migrationBuilder.AddColumn<string>(
                name: "TeamStatusNotes",
                table: "TbOrder",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any stored status values.
            migrationBuilder.DropColumn(
                name: "TeamStatus",
                table: "TbOrder");

            migrationBuilder.DropColumn(
                name: "TeamStatusNotes",
                table: "TbOrder");
        }
    }
}
