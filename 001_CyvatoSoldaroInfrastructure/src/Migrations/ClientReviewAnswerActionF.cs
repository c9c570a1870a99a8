/*
 * Adds an optional link from each row of crm.ClientReviewAnswers to a row of
 * crm.ClientReviewActionDoing. Up adds a nullable int column, indexes it and makes it a foreign
 * key to ClientReviewActionDoing.Id. Down undoes these steps in reverse order.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241219173312_ClientReviewAnswerActionF")]
    public partial class ClientReviewAnswerActionF : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing answer rows stay valid with no value and need no
            // backfill.
            migrationBuilder.AddColumn<int>(
                name: "ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "int",
                nullable: true);

            // The index lets lookups of answers by linked action avoid a full table scan.
            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewAnswers_ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "ClientReviewActionDoingId");

            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviewAnswers_ClientReviewActionDoing_ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "ClientReviewActionDoingId",
                principalSchema: "crm",
                principalTable: "ClientReviewActionDoing",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint is removed first, because it depends on the column.
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviewAnswers_ClientReviewActionDoing_ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropIndex(
                name: "IX_ClientReviewAnswers_ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewAnswers");

            // The column goes last, and any stored links are lost with it.
            migrationBuilder.DropColumn(
                name: "ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewAnswers");
        }
    }
}
