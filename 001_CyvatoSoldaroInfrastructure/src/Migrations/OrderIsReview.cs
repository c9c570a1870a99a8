/*
 * EF Core migration: Up adds a non-null bit column IsReview to TbOrder and a nullable int column
 * ModuleType to JobSchedules, and Down drops both again.
 */
#nullable disable

using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241217235205_OrderIsReview")]
    public partial class OrderIsReview : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-null, so existing orders need a value; the default of false fills
            // them.
            migrationBuilder.AddColumn<bool>(
                name: "IsReview",
                table: "TbOrder",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Nullable with no default, so existing schedule rows get NULL.
            migrationBuilder.AddColumn<int>(
                name: "ModuleType",
                table: "JobSchedules",
                type: "int",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any stored review flags.
            migrationBuilder.DropColumn(
                name: "IsReview",
                table: "TbOrder");

            migrationBuilder.DropColumn(
                name: "ModuleType",
                table: "JobSchedules");
        }
    }
}
