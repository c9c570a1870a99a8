namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Cyvato.Soldaro.Infrastructure.Data;

    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250327195552_TotalTax")]
    public partial class TotalTax : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get 0.00 so the column can be non-nullable; decimal(18,2) keeps two
            // fractional digits, so finer tax values are rounded by SQL Server on store.
            migrationBuilder.AddColumn<decimal>(
        name: "TotalTax",
        schema: "Sales",
        table: "OfferOrderMasters",
        type: "decimal(18,2)",
        nullable: false,
        defaultValue: 0.00m);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored TotalTax value; reapplying Up restores
            // rows only as 0.00.
            migrationBuilder.DropColumn(
                name: "TotalTax",
                schema: "Sales",
                table: "OfferOrderMasters");
        }
    }
}
