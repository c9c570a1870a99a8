/*
 * Moves the integer AnswerType column in the crm schema from ReviewAnswers to ReviewQuestions, and
 * Down restores the earlier layout. Neither direction copies data between the tables, so stored
 * answer types are discarded and existing rows receive 0.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241215123216_updaepsoint")]
    public partial class updaepsoint : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping deletes every stored AnswerType value on answers, and nothing reads them
            // into the new column first.
            migrationBuilder.DropColumn(
                name: "AnswerType",
                table: "ReviewAnswers",
                schema: "crm");

            // The column is non-nullable, so the default of 0 is what gives already existing
            // question rows a value.
            migrationBuilder.AddColumn<int>(
                name: "AnswerType",
                table: "ReviewQuestions",
                type: "int",
                nullable: false,
                defaultValue: 0,
                schema: "crm");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Undoes Up in reverse order, removing the column from questions before re-adding it
            // to answers.
            migrationBuilder.DropColumn(
                name: "AnswerType",
                table: "ReviewQuestions",
                schema: "crm");

            // Restored answer rows all get 0 rather than their earlier values.
            migrationBuilder.AddColumn<int>(
                name: "AnswerType",
                table: "ReviewAnswers",
                type: "int",
                nullable: false,
                defaultValue: 0,
                schema: "crm");
        }
    }
}
