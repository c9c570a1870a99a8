/*
 * An Entity Framework Core migration that adds a non-nullable boolean IsRequired column to
 * crm.ReviewQuestions, and removes it again when rolled back.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241219134930_QuestionIsRequired")]
    public partial class QuestionIsRequired : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false fills existing rows, so every question already stored counts as
            // not required once the NOT NULL column exists.
            migrationBuilder.AddColumn<bool>(
                name: "IsRequired",
                schema: "crm",
                table: "ReviewQuestions",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes the column with its data, so any questions marked required lose
            // that flag.
            migrationBuilder.DropColumn(
                name: "IsRequired",
                schema: "crm",
                table: "ReviewQuestions");
        }
    }
}
