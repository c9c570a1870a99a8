/*
 * Adds a nullable AgentLocationId column to TbOrderLocation, indexes it and ties it by foreign key
 * to TbAgentLocation's Id, while Down undoes the same three steps in reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Cyvato.Soldaro.Infrastructure.Data;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AgentLocationField : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing order location rows stay valid without an agent location.
            migrationBuilder.AddColumn<int>(
                name: "AgentLocationId",
                table: "TbOrderLocation",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_TbOrderLocation_AgentLocationId",
                table: "TbOrderLocation",
                column: "AgentLocationId");

            // No delete behavior is passed, so the builder's default referential action applies.
            migrationBuilder.AddForeignKey(
                name: "FK_TbOrderLocation_TbAgentLocation_AgentLocationId",
                table: "TbOrderLocation",
                column: "AgentLocationId",
                principalTable: "TbAgentLocation",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint goes first, because the index and column cannot be removed while the
            // foreign key still refers to them.
            migrationBuilder.DropForeignKey(
                name: "FK_TbOrderLocation_TbAgentLocation_AgentLocationId",
                table: "TbOrderLocation");

            migrationBuilder.DropIndex(
                name: "IX_TbOrderLocation_AgentLocationId",
                table: "TbOrderLocation");

            // Dropping the column discards every stored agent location link.
            migrationBuilder.DropColumn(
                name: "AgentLocationId",
                table: "TbOrderLocation");
        }
    }
}
