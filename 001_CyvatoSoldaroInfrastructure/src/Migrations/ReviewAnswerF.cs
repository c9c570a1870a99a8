/*
 * Moves the link to ClientReviewFinalResult off ClientReviews and onto ClientReviewAnswers as an
 * EF Core schema migration in the crm schema. Up drops the old foreign key, its index and then its
 * column, and then gives ClientReviewAnswers audit columns, soft-delete and Id columns, start and
 * end status references, indexes and foreign keys. Down undoes these steps in reverse order, so
 * each constraint is removed before the index or column it depends on. The column types
 * (datetime2, nvarchar(max), bit) are SQL Server types, so the migration targets that provider.
 */
#nullable disable

using System;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241219133839_ReviewAnswerF")]
    public partial class ReviewAnswerF : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Delete FK_ClientReviews_ClientReviewFinalResult_ClientReviewFinalResultId and index
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviews_ClientReviewFinalResult_ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews");

            // The foreign key is dropped first and the index next, because SQL Server will not
            // drop a column that a constraint or index still references; any values stored in
            // ClientReviewFinalResultId are lost once the column goes.
            migrationBuilder.DropIndex(
                name: "IX_ClientReviews_ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews");

            // Delete ClientReviewFinalResultId in tabella ClientReviews
            migrationBuilder.DropColumn(
                name: "ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews");

            // ---------------------------------------- ClientReviewAnswers ----------------------------------------

            // Aggiungi campi
            migrationBuilder.AddColumn<DateTime>(
                name: "CreationTime",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "datetime2",
                nullable: true);

            // CreatorId and LastModifierId are nullable ints, so existing answer rows keep no
            // creator or modifier until one is set; they later reference TbUsers.UserCode.
            migrationBuilder.AddColumn<int>(
                name: "CreatorId",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "int",
                nullable: true);

            // EndStatusId and StartStatusId are nullable, so an answer may have neither status,
            // one, or both; both point at the same ClientReviewFinalResult table through separate
            // foreign keys.
            migrationBuilder.AddColumn<int>(
                name: "EndStatusId",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "int",
                nullable: true);

            // Both IP columns are nvarchar(max) and nullable, so rows already present simply hold
            // null after the migration.
            migrationBuilder.AddColumn<string>(
                name: "IPDeviceCreaded",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "IPDeviceLastEdit",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "nvarchar(max)",
                nullable: true);

            // Id is non-nullable with a default of 0, so every row already in ClientReviewAnswers
            // gets the value 0 when the column is added; no key or unique index is placed on it
            // here.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // IsDeleted defaults to false, so every existing answer counts as not deleted once the
            // column is added.
            migrationBuilder.AddColumn<bool>(
                name: "IsDeleted",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<DateTime>(
                name: "LastModificationTime",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "LastModifierId",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "StartStatusId",
                schema: "crm",
                table: "ClientReviewAnswers",
                type: "int",
                nullable: true);


            // One non-unique index is created per foreign key column, which speeds joins on that
            // column and lookups when a referenced row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewAnswers_CreatorId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "CreatorId");

            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewAnswers_EndStatusId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "EndStatusId");

            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewAnswers_LastModifierId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "LastModifierId");

            migrationBuilder.CreateIndex(
                name: "IX_ClientReviewAnswers_StartStatusId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "StartStatusId");

            // No onDelete is given, so the foreign key uses the default of no action and deleting
            // a ClientReviewFinalResult row fails while any answer still refers to it as its end
            // or start status.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviewAnswers_ClientReviewFinalResult_EndStatusId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "EndStatusId",
                principalSchema: "crm",
                principalTable: "ClientReviewFinalResult",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviewAnswers_ClientReviewFinalResult_StartStatusId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "StartStatusId",
                principalSchema: "crm",
                principalTable: "ClientReviewFinalResult",
                principalColumn: "Id");

            // The user foreign keys give no principalSchema, so TbUsers is found in the
            // connection's default schema rather than crm, and the key targets UserCode instead of
            // an Id column.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviewAnswers_TbUsers_CreatorId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "CreatorId",
                principalTable: "TbUsers",
                principalColumn: "UserCode");

            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviewAnswers_TbUsers_LastModifierId",
                schema: "crm",
                table: "ClientReviewAnswers",
                column: "LastModifierId",
                principalTable: "TbUsers",
                principalColumn: "UserCode");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops all four foreign keys first, since their indexes and columns cannot be
            // removed while the constraints still use them.
            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviewAnswers_ClientReviewFinalResult_EndStatusId",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviewAnswers_ClientReviewFinalResult_StartStatusId",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviewAnswers_TbUsers_CreatorId",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropForeignKey(
                name: "FK_ClientReviewAnswers_TbUsers_LastModifierId",
                schema: "crm",
                table: "ClientReviewAnswers");

            // The indexes go after their constraints and before their columns; reversing this
            // order makes the column drops fail on SQL Server.
            migrationBuilder.DropIndex(
                name: "IX_ClientReviewAnswers_CreatorId",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropIndex(
                name: "IX_ClientReviewAnswers_EndStatusId",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropIndex(
                name: "IX_ClientReviewAnswers_LastModifierId",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropIndex(
                name: "IX_ClientReviewAnswers_StartStatusId",
                schema: "crm",
                table: "ClientReviewAnswers");

            // Dropping these columns discards every value written to them after Up ran, including
            // audit times, user references and statuses.
            migrationBuilder.DropColumn(
                name: "CreationTime",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropColumn(
                name: "CreatorId",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropColumn(
                name: "EndStatusId",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropColumn(
                name: "IPDeviceCreaded",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropColumn(
                name: "IPDeviceLastEdit",
                schema: "crm",
                table: "ClientReviewAnswers");

            // Removing Id and IsDeleted loses the soft-delete flags, so rows marked deleted become
            // indistinguishable from live ones.
            migrationBuilder.DropColumn(
                name: "Id",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropColumn(
                name: "IsDeleted",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropColumn(
                name: "LastModificationTime",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropColumn(
                name: "LastModifierId",
                schema: "crm",
                table: "ClientReviewAnswers");

            migrationBuilder.DropColumn(
                name: "StartStatusId",
                schema: "crm",
                table: "ClientReviewAnswers");

            // The restored column is nullable and empty, so Down does not bring back the values
            // that Up removed; every review ends up with no final result.
            migrationBuilder.AddColumn<int>(
                name: "ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_ClientReviews_ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews",
                column: "ClientReviewFinalResultId");

            // The old foreign key is added last, after its column and index exist again, and like
            // the new keys it uses the default of no action on delete.
            migrationBuilder.AddForeignKey(
                name: "FK_ClientReviews_ClientReviewFinalResult_ClientReviewFinalResultId",
                schema: "crm",
                table: "ClientReviews",
                column: "ClientReviewFinalResultId",
                principalSchema: "crm",
                principalTable: "ClientReviewFinalResult",
                principalColumn: "Id");
        }
    }
}
