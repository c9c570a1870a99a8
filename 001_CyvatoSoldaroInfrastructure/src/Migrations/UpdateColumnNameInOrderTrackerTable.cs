/*
 * Renames the OrderTrackers column Timestamp to CreationTime on apply and back on rollback,
 * keeping Up and Down exact inverses.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Cyvato.Soldaro.Infrastructure.Data;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20250117141731_UpdateColumnNameInOrderTrackerTable")]
    public partial class UpdateColumnNameInOrderTrackerTable : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // RenameColumn keeps the existing row data instead of dropping and re-adding the
            // column.
            migrationBuilder.RenameColumn(
                name: "Timestamp",
                table: "OrderTrackers",
                newName: "CreationTime");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The swapped name and newName must mirror Up, or a rollback leaves the column
            // misnamed.
            migrationBuilder.RenameColumn(
                name: "CreationTime",
                table: "OrderTrackers",
                newName: "Timestamp");
        }
    }
}
