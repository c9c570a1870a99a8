/*
 * Schema migration that Entity Framework Core applies to the AppDbContext database. Up renames
 * five existing amount columns across Sales, SaleItems and Purchases, then adds a nullable
 * nvarchar(max) TotalTax column to Sales and to Purchases. Down drops those two columns and
 * reverses each rename by swapping its name and newName, so any change to one list must be
 * mirrored in the other.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250327195552_TotalTax")]
    public partial class TotalTax : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename keeps the values already stored, so existing amounts carry over under the
            // new names.
            migrationBuilder.RenameColumn(
                name: "TotalPurchaseNetAmount",
                table: "Sales",
                newName: "TotalPurchasePriceWithoutTax");

            migrationBuilder.RenameColumn(
                name: "TotalNetAmount",
                table: "Sales",
                newName: "TotalPurchasePriceWithTax");

            // After this step SaleItems.TotalTax holds the former NetAmount values, unlike the
            // string TotalTax columns added to Sales and Purchases below.
            migrationBuilder.RenameColumn(
                name: "NetAmount",
                table: "SaleItems",
                newName: "TotalTax");

            migrationBuilder.RenameColumn(
                name: "TotalGrossAmount",
                table: "Purchases",
                newName: "TotalSalesPriceWithoutTax");

            migrationBuilder.RenameColumn(
                name: "TotalAmount",
                table: "Purchases",
                newName: "TotalSalesPriceWithTax");

            // The column is nullable and has no default, so existing rows get null here.
            migrationBuilder.AddColumn<string>(
                name: "TotalTax",
                table: "Sales",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TotalTax",
                table: "Purchases",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards any values written to these columns since Up ran, while the
            // renames that follow keep their data.
            migrationBuilder.DropColumn(
                name: "TotalTax",
                table: "Sales");

            migrationBuilder.DropColumn(
                name: "TotalTax",
                table: "Purchases");

            migrationBuilder.RenameColumn(
                name: "TotalPurchasePriceWithoutTax",
                table: "Sales",
                newName: "TotalPurchaseNetAmount");

            migrationBuilder.RenameColumn(
                name: "TotalPurchasePriceWithTax",
                table: "Sales",
                newName: "TotalNetAmount");

            migrationBuilder.RenameColumn(
                name: "TotalTax",
                table: "SaleItems",
                newName: "NetAmount");

            migrationBuilder.RenameColumn(
                name: "TotalSalesPriceWithoutTax",
                table: "Purchases",
                newName: "TotalGrossAmount");

            migrationBuilder.RenameColumn(
                name: "TotalSalesPriceWithTax",
                table: "Purchases",
                newName: "TotalAmount");
        }
    }
}
