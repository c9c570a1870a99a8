/*
 * Entity Framework Core migration that removes the NameAr and NameEn columns from the hr.Positions
 * table, with Down adding both back so the schema can be rolled back. The identifier in the
 * Migration attribute orders it among the other migrations for this context.
 */
#nullable disable

using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250322104231_RemoveNameEnAndNameArFromPosition")]
    public partial class RemoveNameEnAndNameArFromPosition : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping a column deletes its stored values, so a rollback cannot recover them.
            migrationBuilder.DropColumn(
                name: "NameAr",
                schema: "hr",
                table: "Positions");

            migrationBuilder.DropColumn(
                name: "NameEn",
                schema: "hr",
                table: "Positions");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both columns return as nullable nvarchar(max), so rows that already exist get NULL
            // in them.
            migrationBuilder.AddColumn<string>(
                name: "NameAr",
                schema: "hr",
                table: "Positions",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "NameEn",
                schema: "hr",
                table: "Positions",
                type: "nvarchar(max)",
                nullable: true);
        }
    }
}
