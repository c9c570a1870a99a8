/*
 * Swaps the key of crm.ClientReviewAnswers from its Id identity column to a composite key of
 * ReviewQuestionId and ClientReviewId, and Down restores the identity column and key. The steps
 * run in a set order: the old primary key must be dropped before Id can be removed, and Id must
 * exist again before Down can key on it.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241215154634_ReviewClientKey")]
    public partial class ReviewClientKey : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey(
                name: "PK_ClientReviewAnswers",
                schema: "crm",
                table: "ClientReviewAnswers");

            // With ReviewQuestionId leading the new composite key, the key's own index serves
            // lookups on that column.
            migrationBuilder.DropIndex(
                name: "IX_ClientReviewAnswers_ReviewQuestionId",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropColumn(
                name: "Id",
                schema: "crm",
                table: "ClientReviewAnswers");

            // Each question can then be answered once per client review, so the migration fails if
            // existing rows repeat a pair.
            migrationBuilder.AddPrimaryKey(
                name: "PK_ClientReviewAnswers",
                schema: "crm",
                table: "ClientReviewAnswers",
                columns: new[] { "ReviewQuestionId", "ClientReviewId" });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey(
                name: "PK_ClientReviewAnswers",
                schema: "crm",
                table: "ClientReviewAnswers");

            // With identity seed 1 and increment 1, SQL Server numbers the existing rows as the
            // column is added.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "int",
                nullable: false,
                defaultValue: 0)
                .Annotation("SqlServer:Identity", "1, 1");

            migrationBuilder.AddPrimaryKey(
                name: "PK_ClientReviewAnswers",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "Id");

            // Recreated because the Id key no longer covers ReviewQuestionId.
            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewAnswers_ReviewQuestionId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "ReviewQuestionId");
        }
    }
}
