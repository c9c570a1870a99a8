/*
 * Reshapes the crm schema so that ClientReviewTrack rows link to an answer, keyed by a question
 * and review pair, instead of straight to a review, and adds new columns to ReviewQuestions and
 * ClientReviews. Up removes the old review foreign key and index, renames that column, adds the
 * new columns, and only then builds indexes and foreign keys over them. Down reverses these steps
 * in dependency order and restores the single-column link to ClientReviews. Entity Framework Core
 * picks Up or Down for AppDbContext from the migration id in the attribute.
 */
#nullable disable

using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241218232858_QuestionAddField")]
    public partial class QuestionAddField : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint and index on ClientReviewId must go before the rename, because both
            // still refer to the column under its old name.
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviewTrack_ClientReviews_ClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack");

            migrationBuilder.DropIndex(
                name: "IX_ClientReviewTrack_ClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack");

            // Renaming keeps the stored values, so ids that pointed at reviews now sit in the
            // question half of the new composite key.
            migrationBuilder.RenameColumn(
                name: "ClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack",
                newName: "ClientReviewAnswerReviewQuestionId");

            // Existing questions get false, so the non-null column can be added to a table that
            // already has rows.
            migrationBuilder.AddColumn<bool>(
                name: "IsSeeMobileApp",
                schema: "crm",
                table: "ReviewQuestions",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Score is free text of unlimited length, not a number, and is null for existing rows.
            migrationBuilder.AddColumn<string>(
                name: "Score",
                schema: "crm",
                table: "ReviewQuestions",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewTrack",
                type: "int",
                nullable: true);

            // Existing track rows get 0 here. The composite foreign key added at the end requires
            // each row's pair to match an answer, so rows left at 0 with no matching answer would
            // make that step fail.
            migrationBuilder.AddColumn<int>(
                name: "ClientReviewAnswerClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Neither the indexes nor the foreign keys in this migration use this column.
            migrationBuilder.AddColumn<int>(
                name: "ClientReviewAnswerId",
                schema: "crm",
                table: "ClientReviewTrack",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // ClientPrice and OrderPrice are nullable decimal(18,2): at most 18 digits, 2 after
            // the point, for example 1234.50.
            migrationBuilder.AddColumn<decimal>(
                name: "ClientPrice",
                schema: "crm",
                table: "ClientReviews",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "OrderPrice",
                schema: "crm",
                table: "ClientReviews",
                type: "decimal(18,2)",
                nullable: true);

            // The indexes are created after all columns exist, and ahead of the foreign keys that
            // use the same columns.
            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewTrack_ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewTrack",
                column: "ClientReviewActionDoingId");

            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewTrack_ClientReviewAnswerReviewQuestionId_ClientReviewAnswerClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack",
                columns: new[] { "ClientReviewAnswerReviewQuestionId", "ClientReviewAnswerClientReviewId" });

            // No onDelete is given, so MigrationBuilder's default NoAction applies. Deleting an
            // action row that a track still references is rejected, not cascaded.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviewTrack_ClientReviewActionDoing_ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewTrack",
                column: "ClientReviewActionDoingId",
                principalSchema: "crm",
                principalTable: "ClientReviewActionDoing",
                principalColumn: "Id");

            // Column order must match the principal key order: question id first, then review id.
            // Deleting an answer cascades to its track rows.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviewTrack_ClientReviewAnswers_ClientReviewAnswerReviewQuestionId_ClientReviewAnswerClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack",
                columns: new[] { "ClientReviewAnswerReviewQuestionId", "ClientReviewAnswerClientReviewId" },
                principalSchema: "crm",
                principalTable: "ClientReviewAnswers",
                principalColumns: new[] { "ReviewQuestionId", "ClientReviewId" },
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Constraints and indexes are dropped first, since SQL Server refuses to drop a column
            // that an index or key still covers.
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviewTrack_ClientReviewActionDoing_ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewTrack");

            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviewTrack_ClientReviewAnswers_ClientReviewAnswerReviewQuestionId_ClientReviewAnswerClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack");

            migrationBuilder.DropIndex(
                name: "IX_ClientReviewTrack_ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewTrack");

            migrationBuilder.DropIndex(
                name: "IX_ClientReviewTrack_ClientReviewAnswerReviewQuestionId_ClientReviewAnswerClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack");

            // Dropping these columns discards their data, so running Up again does not bring back
            // earlier values.
            migrationBuilder.DropColumn(
                name: "IsSeeMobileApp",
                schema: "crm",
                table: "ReviewQuestions");

            migrationBuilder.DropColumn(
                name: "Score",
                schema: "crm",
                table: "ReviewQuestions");

            migrationBuilder.DropColumn(
                name: "ClientReviewActionDoingId",
                schema: "crm",
                table: "ClientReviewTrack");

            migrationBuilder.DropColumn(
                name: "ClientReviewAnswerClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack");

            migrationBuilder.DropColumn(
                name: "ClientReviewAnswerId",
                schema: "crm",
                table: "ClientReviewTrack");

            migrationBuilder.DropColumn(
                name: "ClientPrice",
                schema: "crm",
                table: "ClientReviews");

            migrationBuilder.DropColumn(
                name: "OrderPrice",
                schema: "crm",
                table: "ClientReviews");

            // The rename happens only after the composite index and key are gone, so nothing still
            // references the new name.
            migrationBuilder.RenameColumn(
                name: "ClientReviewAnswerReviewQuestionId",
                schema: "crm",
                table: "ClientReviewTrack",
                newName: "ClientReviewId");

            // The index is rebuilt under its old name, because the column only has its old name
            // again after the rename above.
            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewTrack_ClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack",
                column: "ClientReviewId");

            // This restores the original link to ClientReviews.Id with cascade delete. It succeeds
            // only if every value in the column matches an existing review id.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviewTrack_ClientReviews_ClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack",
                column: "ClientReviewId",
                principalSchema: "crm",
                principalTable: "ClientReviews",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
