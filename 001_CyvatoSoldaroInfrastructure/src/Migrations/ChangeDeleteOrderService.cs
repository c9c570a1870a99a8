/*
 * Changes the foreign key from TbOrderService.OrderCode to TbOrder.OrderCode so that deleting an
 * order also deletes its TbOrderService rows. Down puts back the key without a cascade rule.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250101211546_ChangeDeleteOrderService")]
    public partial class ChangeDeleteOrderService : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderService_TbOrder",
                table: "TbOrderService");

            // The key is re-created under the same name with the Cascade rule. It has to be
            // dropped first because a constraint's delete rule is changed by replacing the
            // constraint.
            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderService_TbOrder",
                table: "TbOrderService",
                column: "OrderCode",
                principalTable: "TbOrder",
                principalColumn: "OrderCode",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderService_TbOrder",
                table: "TbOrderService");

            // With no onDelete argument, the key falls back to NoAction. Deleting an order that
            // still has service rows then fails.
            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderService_TbOrder",
                table: "TbOrderService",
                column: "OrderCode",
                principalTable: "TbOrder",
                principalColumn: "OrderCode");
        }
    }
}
