/*
 * Adds a nullable integer EventSchedule column to JobSchedules for AppDbContext, and removes it on
 * rollback.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations;

[DbContext(typeof(AppDbContext))]
[Migration("20241218011343_JobEventF")]
public partial class JobEventF : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Nullable, so existing rows receive NULL and need no default value.
        migrationBuilder.AddColumn<int>(
            name: "EventSchedule",
            table: "JobSchedules",
            type: "int",
            nullable: true);
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Dropping the column discards any values stored in it.
        migrationBuilder.DropColumn(
            name: "EventSchedule",
            table: "JobSchedules");
    }
}
