/*
 * Adds a non-nullable integer DiscountTypeAdd column to the TbOrder table through an Entity
 * Framework Core migration, and Down removes it again.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250205195552_AddDiscountTypeAddInTbOrder")]
    public partial class AddDiscountTypeAddInTbOrder : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, rows that already exist need a value, so the
            // default of 0 fills them.
            migrationBuilder.AddColumn<int>(
                name: "DiscountTypeAdd",
                table: "TbOrder",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored DiscountTypeAdd value, so rolling back
            // loses that data.
            migrationBuilder.DropColumn(
                name: "DiscountTypeAdd",
                table: "TbOrder");
        }
    }
}
