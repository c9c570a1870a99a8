/*
 * Replaces the composite primary key of crm.ClientReviewAnswers, built on ReviewQuestionId and
 * ClientReviewId, with a single Id identity key, and repoints crm.ClientReviewTrack at it through
 * one ClientReviewAnswerId column. Up removes the old two-column reference, its index and the
 * composite key, then builds the new key, indexes and foreign key. Down runs the same steps in
 * mirror order to bring back the composite key and the two reference columns. In each direction
 * the foreign key is dropped first and added last, because it depends on both the index and the
 * principal key.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241219163537_UpdatePrimaryF")]
    public partial class UpdatePrimaryF : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key points at PK_ClientReviewAnswers, so it has to go before that key
            // can be dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviewTrack_ClientReviewAnswers_ClientReviewAnswerReviewQuestionId_ClientReviewAnswerClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack");

            migrationBuilder.DropIndex(
                name: "IX_ClientReviewTrack_ClientReviewAnswerReviewQuestionId_ClientReviewAnswerClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack");

            // The old key covers (ReviewQuestionId, ClientReviewId), as Down shows when it
            // rebuilds it. It has to be dropped before Id can become the key.
            migrationBuilder.DropPrimaryKey(
                name: "PK_ClientReviewAnswers",
                schema: "crm",
                table: "ClientReviewAnswers");

            // Dropping these two columns discards each track row's old link to its answer. Down
            // does not recover those values.
            migrationBuilder.DropColumn(
                name: "ClientReviewAnswerClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack");

            migrationBuilder.DropColumn(
                name: "ClientReviewAnswerReviewQuestionId",
                schema: "crm",
                table: "ClientReviewTrack");

            // Identity "1, 1" means seed 1 and step 1, so the database assigns Id values 1, 2, 3
            // and so on to new rows.
            migrationBuilder.AlterColumn<int>(
                name: "Id",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "int",
                nullable: false,
                oldClrType: typeof(int),
                oldType: "int")
                .Annotation("SqlServer:Identity", "1, 1");

            migrationBuilder.AddPrimaryKey(
                name: "PK_ClientReviewAnswers",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "Id");

            // Up never adds ClientReviewAnswerId, so ClientReviewTrack must already have that
            // column before this index and the foreign key below are created.
            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewTrack_ClientReviewAnswerId",
                schema: "crm",
                table: "ClientReviewTrack",
                column: "ClientReviewAnswerId");

            // ReviewQuestionId led the old composite key, whose index also served lookups by that
            // column. This separate index keeps those lookups indexed now that the key is Id
            // alone.
            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewAnswers_ReviewQuestionId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "ReviewQuestionId");

            // With cascade, deleting an answer row also deletes every ClientReviewTrack row that
            // references it.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviewTrack_ClientReviewAnswers_ClientReviewAnswerId",
                schema: "crm",
                table: "ClientReviewTrack",
                column: "ClientReviewAnswerId",
                principalSchema: "crm",
                principalTable: "ClientReviewAnswers",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviewTrack_ClientReviewAnswers_ClientReviewAnswerId",
                schema: "crm",
                table: "ClientReviewTrack");

            // This index supports only the single-column foreign key, which is already dropped, so
            // it can go too.
            migrationBuilder.DropIndex(
                name: "IX_ClientReviewTrack_ClientReviewAnswerId",
                schema: "crm",
                table: "ClientReviewTrack");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ClientReviewAnswers",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropIndex(
                name: "IX_ClientReviewAnswers_ReviewQuestionId",
                schema: "crm",
                table: "ClientReviewAnswers");

            // The column is NOT NULL, so defaultValue 0 fills it for every existing track row. The
            // same holds for the next column.
            migrationBuilder.AddColumn<int>(
                name: "ClientReviewAnswerClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "ClientReviewAnswerReviewQuestionId",
                schema: "crm",
                table: "ClientReviewTrack",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // OldAnnotation records that the identity property on Id is the one being removed.
            migrationBuilder.AlterColumn<int>(
                name: "Id",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "int",
                nullable: false,
                oldClrType: typeof(int),
                oldType: "int")
                .OldAnnotation("SqlServer:Identity", "1, 1");

            // The restored key requires every (ReviewQuestionId, ClientReviewId) pair in the table
            // to be unique.
            migrationBuilder.AddPrimaryKey(
                name: "PK_ClientReviewAnswers",
                schema: "crm",
                table: "ClientReviewAnswers",
                columns: new[] { "ReviewQuestionId", "ClientReviewId" });

            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewTrack_ClientReviewAnswerReviewQuestionId_ClientReviewAnswerClientReviewId",
                schema: "crm",
                table: "ClientReviewTrack",
                columns: new[] { "ClientReviewAnswerReviewQuestionId", "ClientReviewAnswerClientReviewId" });

            // The column order here must match the principal key order, with ReviewQuestionId
            // first and then ClientReviewId.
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
    }
}
