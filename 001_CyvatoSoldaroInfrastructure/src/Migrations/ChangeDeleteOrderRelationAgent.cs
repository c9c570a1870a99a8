/*
 * Switches the delete rule on the foreign key from TbOrder.AgentCode to TbAgent.AgentCode: Up
 * makes it cascade, and Down sets it back to no action. Each direction drops the constraint, then
 * adds it again under the same name.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250101212743_ChangeDeleteOrderRelationAgent")]
    public partial class ChangeDeleteOrderRelationAgent : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The rule on an existing constraint is not changed in place, so it is dropped first;
            // adding it again under the same name needs the old one gone.
            migrationBuilder.DropForeignKey(
                name: "FK_TbOrder_TbAgent",
                table: "TbOrder");

            // With cascade, deleting a TbAgent row also deletes every TbOrder row whose AgentCode
            // matches it.
            migrationBuilder.AddForeignKey(
                name: "FK_TbOrder_TbAgent",
                table: "TbOrder",
                column: "AgentCode",
                principalTable: "TbAgent",
                principalColumn: "AgentCode",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down mirrors Up: drop, then add again with the other rule.
            migrationBuilder.DropForeignKey(
                name: "FK_TbOrder_TbAgent",
                table: "TbOrder");

            // NoAction makes the database reject deleting an agent that still has orders
            // referencing it.
            migrationBuilder.AddForeignKey(
                name: "FK_TbOrder_TbAgent",
                table: "TbOrder",
                column: "AgentCode",
                principalTable: "TbAgent",
                principalColumn: "AgentCode",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
