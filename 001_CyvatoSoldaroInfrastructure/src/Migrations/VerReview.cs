/*
 * An EF Core schema migration that adds two columns to the ReviewQuestions table and three to the
 * ClientReviewFinalResult table, all in the crm schema. Up adds the columns and Down drops the
 * same five columns again. Running Down then Up brings the columns back without their earlier
 * values.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241215213810_VerReview")]
    public partial class VerReview : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Items is nullable, so rows that already exist get NULL and no default value is
            // needed.
            migrationBuilder.AddColumn<string>(
                name: "Items",
                schema: "crm",
                table: "ReviewQuestions",
                type: "nvarchar(max)",
                nullable: true);

            // Point is a non-nullable int, so the default of 0 is what lets the column be added to
            // a table that already has rows; each existing question then starts with 0.
            migrationBuilder.AddColumn<int>(
                name: "Point",
                schema: "crm",
                table: "ReviewQuestions",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "Color",
                schema: "crm",
                table: "ClientReviewFinalResult",
                type: "nvarchar(max)",
                nullable: true);

            // ScoreFrom and ScoreTo both default to 0, so each existing final result row starts
            // with the range 0 to 0 until it is updated.
            migrationBuilder.AddColumn<int>(
                name: "ScoreFrom",
                schema: "crm",
                table: "ClientReviewFinalResult",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "ScoreTo",
                schema: "crm",
                table: "ClientReviewFinalResult",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any values stored in these five columns are lost when they are dropped.
            migrationBuilder.DropColumn(
                name: "Items",
                schema: "crm",
                table: "ReviewQuestions");

            migrationBuilder.DropColumn(
                name: "Point",
                schema: "crm",
                table: "ReviewQuestions");

            migrationBuilder.DropColumn(
                name: "Color",
                schema: "crm",
                table: "ClientReviewFinalResult");

            migrationBuilder.DropColumn(
                name: "ScoreFrom",
                schema: "crm",
                table: "ClientReviewFinalResult");

            migrationBuilder.DropColumn(
                name: "ScoreTo",
                schema: "crm",
                table: "ClientReviewFinalResult");
        }
    }
}
