/*
 * Adds seven nullable text columns to the GeneralSetting table in the BasicData schema when
 * applied, and removes the same seven when rolled back. The DbContext attribute binds this
 * migration to AppDbContext. The Migration attribute gives the identifier EF Core records in its
 * history table to decide whether Up still has to run. Up and Down repeat identical column, schema
 * and table strings, so a rename in one must be matched in the other.
 */
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241224215609_AddMessageColumnsInGeneralSettingTable")]
    public partial class AddMessageColumnsInGeneralSettingTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each added column is nullable, so existing GeneralSetting rows simply receive NULL
            // and no default value is needed for the change to succeed on a table that already
            // holds data. nvarchar(max) is the SQL Server Unicode string type without a fixed
            // length limit.
            migrationBuilder.AddColumn<string>(
                name: "CompainMessage",
                schema: "BasicData",
                table: "GeneralSetting",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ConfirmOrderMessage",
                schema: "BasicData",
                table: "GeneralSetting",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "InvoiceMessageWithDiscount",
                schema: "BasicData",
                table: "GeneralSetting",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "InvoiceMessageWithOutDiscount",
                schema: "BasicData",
                table: "GeneralSetting",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RecallMessage",
                schema: "BasicData",
                table: "GeneralSetting",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ReviewMessage",
                schema: "BasicData",
                table: "GeneralSetting",
                type: "nvarchar(max)",
                nullable: true);

            // The column names must stay spelled exactly as written, including CompainMessage,
            // because Down drops them by these same strings.
            migrationBuilder.AddColumn<string>(
                name: "VisitMessage",
                schema: "BasicData",
                table: "GeneralSetting",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards any message text stored in it, so a rollback cannot be
            // undone without a copy of that data.
            migrationBuilder.DropColumn(
                name: "CompainMessage",
                schema: "BasicData",
                table: "GeneralSetting");

            migrationBuilder.DropColumn(
                name: "ConfirmOrderMessage",
                schema: "BasicData",
                table: "GeneralSetting");

            migrationBuilder.DropColumn(
                name: "InvoiceMessageWithDiscount",
                schema: "BasicData",
                table: "GeneralSetting");

            migrationBuilder.DropColumn(
                name: "InvoiceMessageWithOutDiscount",
                schema: "BasicData",
                table: "GeneralSetting");

            migrationBuilder.DropColumn(
                name: "RecallMessage",
                schema: "BasicData",
                table: "GeneralSetting");

            migrationBuilder.DropColumn(
                name: "ReviewMessage",
                schema: "BasicData",
                table: "GeneralSetting");

            // The drops cover exactly the seven columns Up added, in the same order, which leaves
            // GeneralSetting as it was before this migration.
            migrationBuilder.DropColumn(
                name: "VisitMessage",
                schema: "BasicData",
                table: "GeneralSetting");
        }
    }
}
