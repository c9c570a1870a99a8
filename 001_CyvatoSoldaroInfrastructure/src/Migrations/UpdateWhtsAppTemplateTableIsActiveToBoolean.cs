/*
 * Entity Framework Core migration that changes the non-nullable IsActive column of
 * BasicData.WhatsAppTemplates from int to bit, and turns it back to int on rollback.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations;

/// <inheritdoc />
[DbContext(typeof(AppDbContext))]
[Migration("20250102232138_UpdateWhtsAppTemplateTableIsActiveToBoolean")]
public partial class UpdateWhtsAppTemplateTableIsActiveToBoolean : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The column's type is changed in place rather than dropped and re-added, so existing rows
        // keep their values as converted by the database.
        migrationBuilder.AlterColumn<bool>(
            name: "IsActive",
            schema: "BasicData",
            table: "WhatsAppTemplates",
            type: "bit",
            nullable: false,
            oldClrType: typeof(int),
            oldType: "int");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Rollback leaves only 0 or 1 in the int column, because a bit column cannot hold any
        // other integer.
        migrationBuilder.AlterColumn<int>(
            name: "IsActive",
            schema: "BasicData",
            table: "WhatsAppTemplates",
            type: "int",
            nullable: false,
            oldClrType: typeof(bool),
            oldType: "bit");
    }
}
