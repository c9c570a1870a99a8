/*
 * Turns the single Date column of EmployeeHolidays and EmployeeChangeShifts into a DateFrom/DateTo
 * range, moves both tables into the hr schema, and removes the ShiftToId link from
 * EmployeeChangeShifts to Shifts. Up applies these steps and Down reverses them. Within each
 * method the order matters, because every call that names a table must give the schema the table
 * is in at that point.
 */
using System;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241121160356_changeHolidyField")]
    public partial class changeHolidyField : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key and index on ShiftToId depend on the column, so they are removed
            // before the column itself is dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_EmployeeChangeShifts_Shifts_ShiftToId",
                table: "EmployeeChangeShifts");

            migrationBuilder.DropIndex(
                name: "IX_EmployeeChangeShifts_ShiftToId",
                table: "EmployeeChangeShifts");

            // Dropping the column discards every stored ShiftToId value, and Down cannot bring
            // them back.
            migrationBuilder.DropColumn(
                name: "ShiftToId",
                table: "EmployeeChangeShifts");

            // The hr schema must exist before any table can be moved into it.
            migrationBuilder.EnsureSchema(
                name: "hr");

            migrationBuilder.RenameTable(
                name: "EmployeeHolidays",
                newName: "EmployeeHolidays",
                newSchema: "hr");

            migrationBuilder.RenameTable(
                name: "EmployeeChangeShifts",
                newName: "EmployeeChangeShifts",
                newSchema: "hr");

            // From here on the tables live in hr, so each call passes schema "hr". The old single
            // date is kept as the end of the range.
            migrationBuilder.RenameColumn(
                name: "Date",
                table: "EmployeeHolidays",
                newName: "DateTo",
                schema: "hr");

            migrationBuilder.RenameColumn(
                name: "Date",
                table: "EmployeeChangeShifts",
                newName: "DateTo",
                schema: "hr");

            // A non-nullable column needs a value for rows that already exist, so each of them
            // gets DateFrom = 0001-01-01 until it is updated.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateFrom",
                table: "EmployeeHolidays",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified),
                schema: "hr");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateFrom",
                table: "EmployeeChangeShifts",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified),
                schema: "hr");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // DateFrom is dropped while the tables are still in hr, since these calls name that
            // schema.
            migrationBuilder.DropColumn(
                name: "DateFrom",
                table: "EmployeeHolidays",
                schema: "hr");

            migrationBuilder.DropColumn(
                name: "DateFrom",
                table: "EmployeeChangeShifts",
                schema: "hr");

            // Leaving out newSchema moves the tables back to the default schema, which is why the
            // column renames that follow give no schema.
            migrationBuilder.RenameTable(
                name: "EmployeeHolidays",
                schema: "hr",
                newName: "EmployeeHolidays");

            migrationBuilder.RenameTable(
                name: "EmployeeChangeShifts",
                schema: "hr",
                newName: "EmployeeChangeShifts");

            migrationBuilder.RenameColumn(
                name: "DateTo",
                table: "EmployeeHolidays",
                newName: "Date");

            migrationBuilder.RenameColumn(
                name: "DateTo",
                table: "EmployeeChangeShifts",
                newName: "Date");

            // Rows re-added here get ShiftToId = 0, because the column is non-nullable and its old
            // values were lost in Up.
            migrationBuilder.AddColumn<int>(
                name: "ShiftToId",
                table: "EmployeeChangeShifts",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.CreateIndex(
                name: "IX_EmployeeChangeShifts_ShiftToId",
                table: "EmployeeChangeShifts",
                column: "ShiftToId");

            // The restored key points at Shifts in the Task schema, and ReferentialAction.Cascade
            // deletes change-shift rows when the Shift they reference is deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_EmployeeChangeShifts_Shifts_ShiftToId",
                table: "EmployeeChangeShifts",
                column: "ShiftToId",
                principalSchema: "Task",
                principalTable: "Shifts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
