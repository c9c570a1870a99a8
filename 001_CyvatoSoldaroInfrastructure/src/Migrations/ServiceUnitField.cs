/*
 * Adds a nullable text column named ServiceUnit to the ServiceMeasurements table when the
 * migration is applied and removes it on rollback, so Up and Down mirror each other.
 */
#pragma warning disable CS8981
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250324082946_ServiceUnitField")]
    public partial class ServiceUnitField : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, existing rows get null and no default is needed; nvarchar(max) sets
            // no length limit on the unit text.
            migrationBuilder.AddColumn<string>(
                name: "ServiceUnit",
                table: "ServiceMeasurements",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any unit values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "ServiceUnit",
                table: "ServiceMeasurements");
        }
    }
}
