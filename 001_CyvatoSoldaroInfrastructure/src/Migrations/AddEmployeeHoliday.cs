/*
 * On rollback, drops the EmployeeChangeShifts and EmployeeHolidays tables, deleting all rows they
 * hold.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddEmployeeHoliday : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each DropTable removes a whole table by name, so data cannot be recovered.
            migrationBuilder.DropTable(
                name: "EmployeeChangeShifts");

            migrationBuilder.DropTable(
                name: "EmployeeHolidays");
        }
    }
}
