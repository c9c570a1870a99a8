/*
 * Makes deleting a TbEmployee or TbOrderTeam row also delete its matching TbOrderTeamEmployee link
 * rows. Up and Down each drop both foreign keys and re-add them, because a constraint's delete
 * rule is changed by recreating it. Down restores the keys without a delete rule.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250106200714_UpdateOnDeleteOnTbOrderTeamEmployee")]
    public partial class UpdateOnDeleteOnTbOrderTeamEmployee : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both keys are dropped first so they can be re-added under the same names without a
            // name collision.
            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderTeamEmployee_TbEmployee",
                table: "TbOrderTeamEmployee");

            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderTeamEmployee_TbOrderTeam",
                table: "TbOrderTeamEmployee");

            // With Cascade, deleting an employee removes every link row whose EmployeeCode
            // matches, instead of the delete being refused.
            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderTeamEmployee_TbEmployee",
                table: "TbOrderTeamEmployee",
                column: "EmployeeCode",
                principalTable: "TbEmployee",
                principalColumn: "EmployeeCode",
                onDelete: ReferentialAction.Cascade);

            // Deleting an order team likewise removes all of its employee assignments.
            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderTeamEmployee_TbOrderTeam",
                table: "TbOrderTeamEmployee",
                column: "OrderTeamCode",
                principalTable: "TbOrderTeam",
                principalColumn: "OrderTeamCode",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down also drops both keys first so their names are free again.
            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderTeamEmployee_TbEmployee",
                table: "TbOrderTeamEmployee");

            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderTeamEmployee_TbOrderTeam",
                table: "TbOrderTeamEmployee");

            // With no onDelete argument, EF Core uses NoAction, so deleting a referenced employee
            // or team fails while link rows remain.
            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderTeamEmployee_TbEmployee",
                table: "TbOrderTeamEmployee",
                column: "EmployeeCode",
                principalTable: "TbEmployee",
                principalColumn: "EmployeeCode");

            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderTeamEmployee_TbOrderTeam",
                table: "TbOrderTeamEmployee",
                column: "OrderTeamCode",
                principalTable: "TbOrderTeam",
                principalColumn: "OrderTeamCode");
        }
    }
}
