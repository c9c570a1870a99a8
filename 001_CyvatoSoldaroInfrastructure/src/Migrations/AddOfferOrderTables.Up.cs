/*
 * Creates two many-to-many link tables in the "Sales" schema, one pairing shipping trucks with
 * cities and one pairing them with units. Each has a two-column primary key and two cascading
 * foreign keys, so the ShippingTrucks, TbCity and Units tables must already exist when this runs.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250322151508_AddOfferOrderTables")]
    public partial class AddOfferOrderTables : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Link table assigning trucks to the cities they serve, in "Sales" beside the truck
            // table.
            migrationBuilder.CreateTable(
                name: "ShippingTruckCities",
                schema: "Sales",
                columns: table => new
                {
                    ShippingTruckId = table.Column<int>(type: "int", nullable: false),
                    CityId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The pair forms the key, so one truck can serve many cities and one city many
                    // trucks, but the same pair, e.g. truck 5 with city 12, can be stored only
                    // once.
                    table.PrimaryKey("PK_ShippingTruckCities", x => new { x.ShippingTruckId, x.CityId });
                    // Deleting a truck removes all of its city assignments.
                    table.ForeignKey(
                        name: "FK_ShippingTruckCities_ShippingTrucks_ShippingTruckId",
                        column: x => x.ShippingTruckId,
                        principalSchema: "Sales",
                        principalTable: "ShippingTrucks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // No principal schema is given, so TbCity is looked up in the default schema,
                    // and the link points at its CityCode column rather than an Id; deleting a
                    // city drops its assignments.
                    table.ForeignKey(
                        name: "FK_ShippingTruckCities_TbCity_CityId",
                        column: x => x.CityId,
                        principalTable: "TbCity",
                        principalColumn: "CityCode",
                        onDelete: ReferentialAction.Cascade);
                });

            // Same shape as the city link, pairing trucks with units instead.
            migrationBuilder.CreateTable(
                name: "ShippingTruckUnits",
                schema: "Sales",
                columns: table => new
                {
                    ShippingTruckId = table.Column<int>(type: "int", nullable: false),
                    UnitId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // One row per truck and unit pair; a repeated pair is rejected by the key.
                    table.PrimaryKey("PK_ShippingTruckUnits", x => new { x.ShippingTruckId, x.UnitId });
                    // Removing a truck clears its unit links.
                    table.ForeignKey(
                        name: "FK_ShippingTruckUnits_ShippingTrucks_ShippingTruckId",
                        column: x => x.ShippingTruckId,
                        principalSchema: "Sales",
                        principalTable: "ShippingTrucks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Crosses into the "Store" schema; deleting a unit removes every truck link to
                    // it.
                    table.ForeignKey(
                        name: "FK_ShippingTruckUnits_Units_UnitId",
                        column: x => x.UnitId,
                        principalSchema: "Store",
                        principalTable: "Units",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
