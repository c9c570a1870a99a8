/*
 * Replaces the required link from crm.ClientReviewAnswers to ReviewAnswers with a nullable
 * free-text Value column, and makes ClientReviewFinalResultId on ClientReviews required. Up drops
 * the answer link's key, index and column, tightens the final-result column, then restores its key
 * with Restrict. Down reverses these steps, bringing back ReviewAnswerId with its index and
 * cascading key and restoring the final-result key with NoAction. Each method drops a foreign key
 * before changing the columns it covers and re-adds it only once those columns are final.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddValueReview : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The key and index both depend on ReviewAnswerId, so they go before DropColumn;
            // stored ReviewAnswerId values are discarded.
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviewAnswers_ReviewAnswers_ReviewAnswerId",
                table: "ClientReviewAnswers",
                schema: "crm");

            // Dropped only so the column's nullability can change below; the key is recreated at
            // the end of Up.
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviews_ClientReviewFinalResult_ClientReviewFinalResultId",
                table: "ClientReviews",
                schema: "crm");

            migrationBuilder.DropIndex(
                name: "IX_ClientReviewAnswers_ReviewAnswerId",
                table: "ClientReviewAnswers",
                schema: "crm");

            migrationBuilder.DropColumn(
                name: "ReviewAnswerId",
                table: "ClientReviewAnswers",
                schema: "crm");

            // Rows holding NULL get the default 0 as the column becomes NOT NULL.
            migrationBuilder.AlterColumn<int>(
                name: "ClientReviewFinalResultId",
                table: "ClientReviews",
                type: "int",
                schema: "crm",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Being nullable, Value needs no default for existing answer rows, which get NULL.
            migrationBuilder.AddColumn<string>(
                name: "Value",
                table: "ClientReviewAnswers",
                type: "nvarchar(max)",
                nullable: true,
                schema: "crm");

            // Restrict makes deleting a ClientReviewFinalResult row fail while any ClientReviews
            // row still references it.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviews_ClientReviewFinalResult_ClientReviewFinalResultId",
                table: "ClientReviews",
                column: "ClientReviewFinalResultId",
                principalTable: "ClientReviewFinalResult",
                schema: "crm",
                principalSchema: "crm",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key goes first so the column can become nullable again.
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviews_ClientReviewFinalResult_ClientReviewFinalResultId",
                table: "ClientReviews",
                schema: "crm");

            // Any text stored in Value is lost.
            migrationBuilder.DropColumn(
                name: "Value",
                table: "ClientReviewAnswers",
                schema: "crm");

            migrationBuilder.AlterColumn<int>(
                name: "ClientReviewFinalResultId",
                table: "ClientReviews",
                type: "int",
                schema: "crm",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // Re-added as NOT NULL, so every existing row receives 0.
            migrationBuilder.AddColumn<int>(
                name: "ReviewAnswerId",
                table: "ClientReviewAnswers",
                type: "int",
                nullable: false,
                defaultValue: 0,
                schema: "crm");

            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewAnswers_ReviewAnswerId",
                table: "ClientReviewAnswers",
                column: "ReviewAnswerId",
                schema: "crm");

            // Cascade deletes ClientReviewAnswers rows when the ReviewAnswers row they reference
            // is deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviewAnswers_ReviewAnswers_ReviewAnswerId",
                table: "ClientReviewAnswers",
                column: "ReviewAnswerId",
                principalTable: "ReviewAnswers",
                schema: "crm",
                principalSchema: "crm",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Unlike Up's version, this key uses NoAction on delete.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviews_ClientReviewFinalResult_ClientReviewFinalResultId",
                table: "ClientReviews",
                column: "ClientReviewFinalResultId",
                principalTable: "ClientReviewFinalResult",
                schema: "crm",
                principalSchema: "crm",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
