/*
 * Schema migration for AppDbContext: Up adds a nullable int RecurringIntervals column to
 * JobSchedules, and Down drops it so the two undo each other.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241127222845_AddColumnInJobSchedual")]
    public partial class AddColumnInJobSchedual : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, the column needs no default, and existing rows get NULL.
            migrationBuilder.AddColumn<int>(
                name: "RecurringIntervals",
                table: "JobSchedules",
                type: "int",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any values stored in this column.
            migrationBuilder.DropColumn(
                name: "RecurringIntervals",
                table: "JobSchedules");
        }
    }
}
