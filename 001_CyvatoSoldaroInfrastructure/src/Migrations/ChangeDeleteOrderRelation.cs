/*
 * Changes what happens to an order's dependent rows when the order is deleted. Up recreates the
 * foreign keys from TbOrderLocation, TbOrderPayment and TbOrderTeam to TbOrder on OrderCode with
 * cascade delete. Down recreates the same keys without a delete rule. In both methods all three
 * keys are dropped before any is added back.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;


#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(Data.AppDbContext))]
    [Migration("20250101212040_ChangeDeleteOrderRelation")]
    public partial class ChangeDeleteOrderRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A key's delete rule is changed by dropping and recreating the key, not by altering
            // it. The drop has to come first because the new key reuses the same name on the same
            // table.
            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderLocation_TbOrder",
                table: "TbOrderLocation");

            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderPayment_TbOrder",
                table: "TbOrderPayment");

            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderTeam_TbOrder",
                table: "TbOrderTeam");

            // With Cascade, deleting a TbOrder row also deletes every child row whose OrderCode
            // matches it. For example, deleting order X removes its locations, payments and teams
            // in the same operation.
            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderLocation_TbOrder",
                table: "TbOrderLocation",
                column: "OrderCode",
                principalTable: "TbOrder",
                principalColumn: "OrderCode",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderPayment_TbOrder",
                table: "TbOrderPayment",
                column: "OrderCode",
                principalTable: "TbOrder",
                principalColumn: "OrderCode",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderTeam_TbOrder",
                table: "TbOrderTeam",
                column: "OrderCode",
                principalTable: "TbOrder",
                principalColumn: "OrderCode",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down mirrors Up: it drops the cascading keys first, then recreates them under the
            // same names.
            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderLocation_TbOrder",
                table: "TbOrderLocation");

            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderPayment_TbOrder",
                table: "TbOrderPayment");

            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderTeam_TbOrder",
                table: "TbOrderTeam");

            // Leaving out onDelete gives the EF Core default, ReferentialAction.NoAction. Deleting
            // an order that still has child rows is then rejected again instead of removing them.
            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderLocation_TbOrder",
                table: "TbOrderLocation",
                column: "OrderCode",
                principalTable: "TbOrder",
                principalColumn: "OrderCode");

            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderPayment_TbOrder",
                table: "TbOrderPayment",
                column: "OrderCode",
                principalTable: "TbOrder",
                principalColumn: "OrderCode");

            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderTeam_TbOrder",
                table: "TbOrderTeam",
                column: "OrderCode",
                principalTable: "TbOrder",
                principalColumn: "OrderCode");
        }
    }
}
