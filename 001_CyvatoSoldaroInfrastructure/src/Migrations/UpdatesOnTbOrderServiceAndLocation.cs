/*
 * An Entity Framework Core migration: Up adds a nullable Quantity column to TbOrderService and a
 * nullable CityId column to TbOrderLocation, then indexes CityId and makes it a foreign key to
 * TbCity.CityCode. Down undoes these steps in reverse order.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250114182731_UpdatesOnTbOrderServiceAndLocation")]
    public partial class UpdatesOnTbOrderServiceAndLocation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, the column needs no value for existing rows. decimal(18,2) keeps two
            // places after the point, so a value such as 2.345 is stored as 2.35 or 2.34,
            // depending on the provider's rounding.
            migrationBuilder.AddColumn<decimal>(
                name: "Quantity",
                table: "TbOrderService",
                type: "decimal(18,2)",
                nullable: true);

            // Being nullable, existing locations need no city.
            migrationBuilder.AddColumn<int>(
                name: "CityId",
                table: "TbOrderLocation",
                type: "int",
                nullable: true);

            // The index backs the foreign key below, for lookups and joins on CityId.
            migrationBuilder.CreateIndex(
                name: "IX_TbOrderLocation_CityId",
                table: "TbOrderLocation",
                column: "CityId");

            // The key points at CityCode, not at an Id column. With no onDelete argument, the
            // default delete behaviour applies.
            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderLocation_TbCity_CityId",
                table: "TbOrderLocation",
                column: "CityId",
                principalTable: "TbCity",
                principalColumn: "CityCode");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint goes first, because the index and column it depends on cannot be
            // removed while it exists.
            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderLocation_TbCity_CityId",
                table: "TbOrderLocation");

            migrationBuilder.DropIndex(
                name: "IX_TbOrderLocation_CityId",
                table: "TbOrderLocation");

            // Dropping columns discards their stored values, so a rollback loses recorded
            // quantities and city links.
            migrationBuilder.DropColumn(
                name: "Quantity",
                table: "TbOrderService");

            migrationBuilder.DropColumn(
                name: "CityId",
                table: "TbOrderLocation");
        }
    }
}
