/*
 * Adds review-action columns to crm.ClientReviews via Entity Framework Core: a text note, an
 * optional user reference and a review flag. Up creates the columns, then indexes the user column
 * and links it to TbUsers.UserCode. Down removes them in reverse order: key, then index, then
 * columns.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241225114214_ClientReviewActionMisMatch")]
    public partial class ClientReviewActionMisMatch : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows get null and need no backfill.
            migrationBuilder.AddColumn<string>(
                name: "ActionMismatch",
                schema: "crm",
                table: "ClientReviews",
                type: "nvarchar(max)",
                nullable: true);

            // Nullable, so a review can exist without a linked user; it must be created before the
            // index and foreign key below can use it.
            migrationBuilder.AddColumn<int>(
                name: "ActionMismatchUserId",
                schema: "crm",
                table: "ClientReviews",
                type: "int",
                nullable: true);

            // The column is non-nullable, so existing rows need a value; the default fills them
            // with false.
            migrationBuilder.AddColumn<bool>(
                name: "IsReview",
                schema: "crm",
                table: "ClientReviews",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Indexes the column that the foreign key below points from, for lookups by user.
            migrationBuilder.CreateIndex(
                name: "IX_ClientReviews_ActionMismatchUserId",
                schema: "crm",
                table: "ClientReviews",
                column: "ActionMismatchUserId");

            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviews_TbUsers_ActionMismatchUserId",
                schema: "crm",
                table: "ClientReviews",
                column: "ActionMismatchUserId",
                principalTable: "TbUsers",
                principalColumn: "UserCode");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key is dropped first because it depends on the column dropped later.
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviews_TbUsers_ActionMismatchUserId",
                schema: "crm",
                table: "ClientReviews");

            migrationBuilder.DropIndex(
                name: "IX_ClientReviews_ActionMismatchUserId",
                schema: "crm",
                table: "ClientReviews");

            migrationBuilder.DropColumn(
                name: "ActionMismatch",
                schema: "crm",
                table: "ClientReviews");

            // Dropped only after its foreign key and index are gone.
            migrationBuilder.DropColumn(
                name: "ActionMismatchUserId",
                schema: "crm",
                table: "ClientReviews");

            migrationBuilder.DropColumn(
                name: "IsReview",
                schema: "crm",
                table: "ClientReviews");
        }
    }
}
