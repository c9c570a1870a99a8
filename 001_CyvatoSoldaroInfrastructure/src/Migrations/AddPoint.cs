/*
 * Entity Framework Core migration that adds a nullable integer Sort column to the
 * crm.ReviewAnswers table and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [DbContext(typeof(Data.AppDbContext))]
    [Migration("20241215121259_AddPoint")]
    public partial class AddPoint : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, rows that already exist receive NULL and no default
            // value is needed.
            migrationBuilder.AddColumn<int>(
                name: "Sort",
                schema: "crm",
                table: "ReviewAnswers",
                type: "int",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This reverses Up exactly, and any Sort values stored since then are lost.
            migrationBuilder.DropColumn(
                name: "Sort",
                schema: "crm",
                table: "ReviewAnswers");
        }
    }
}
