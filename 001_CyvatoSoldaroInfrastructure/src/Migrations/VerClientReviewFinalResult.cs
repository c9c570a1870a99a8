/*
 * Makes the crm.ClientReviews.ClientReviewFinalResultId foreign key optional, and lets Down undo
 * that. Both directions run in the same order: drop the foreign key, alter the int column, then
 * add the key back under the same name. Up recreates the key without a delete rule, while Down
 * restores cascade delete.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241215223648_VerClientReviewFinalResult")]
    public partial class VerClientReviewFinalResult : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint is removed first so that the column change in the next step runs
            // while no foreign key refers to the column.
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviews_ClientReviewFinalResult_ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews");

            // Only nullability changes here; the type stays int, so existing values keep their
            // meaning.
            migrationBuilder.AlterColumn<int>(
                name: "ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // No onDelete is given, so the key gets MigrationBuilder's default action rather than
            // the cascade that Down puts back.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviews_ClientReviewFinalResult_ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews",
                column: "ClientReviewFinalResultId",
                principalSchema: "crm",
                principalTable: "ClientReviewFinalResult",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviews_ClientReviewFinalResult_ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews");

            // defaultValue 0 gives the column a default as it becomes non-nullable again, and
            // oldNullable records that it was nullable before this step.
            migrationBuilder.AlterColumn<int>(
                name: "ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // With cascade, deleting a ClientReviewFinalResult row also deletes every
            // ClientReviews row whose key points to it.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviews_ClientReviewFinalResult_ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews",
                column: "ClientReviewFinalResultId",
                principalSchema: "crm",
                principalTable: "ClientReviewFinalResult",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
