/*
 * Rolling back this migration drops ten tables from the Sales schema, covering offer orders,
 * shipping trucks and truck drivers, and any rows in them are lost.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddOfferOrderTables : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The drops run one by one in the listed order. If any of these tables holds a foreign
            // key to another, it must go before the table it points at, so keep this order when
            // editing.
            migrationBuilder.DropTable(
                name: "OfferOrderApprovals",
                schema: "Sales");

            migrationBuilder.DropTable(
                name: "OfferOrderAttachments",
                schema: "Sales");

            migrationBuilder.DropTable(
                name: "OfferOrderShippingTruckDetails",
                schema: "Sales");

            migrationBuilder.DropTable(
                name: "ShippingTruckCities",
                schema: "Sales");

            migrationBuilder.DropTable(
                name: "ShippingTruckUnits",
                schema: "Sales");

            migrationBuilder.DropTable(
                name: "OfferOrderDetails",
                schema: "Sales");

            migrationBuilder.DropTable(
                name: "OfferOrderShippingTruckMasters",
                schema: "Sales");

            migrationBuilder.DropTable(
                name: "OfferOrderMasters",
                schema: "Sales");

            migrationBuilder.DropTable(
                name: "ShippingTrucks",
                schema: "Sales");

            // The name must match the existing table exactly, spelling included, or the drop
            // fails.
            migrationBuilder.DropTable(
                name: "TruckDriveres",
                schema: "Sales");
        }
    }
}
