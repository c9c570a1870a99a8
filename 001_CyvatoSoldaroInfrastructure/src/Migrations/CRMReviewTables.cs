using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using Cyvato.Soldaro.Infrastructure.Data;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    public partial class CRMReviewTables : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback drops every review table in the crm schema with all its rows, so the data
            // cannot be recovered by running Up again.
            migrationBuilder.DropTable(
                name: "ClientReviewActionDoing",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "ClientReviewAnswers",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "ClientReviewTrack",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "ReviewAnswers",
                schema: "crm");

            // A table still referenced by a foreign key from another table cannot be dropped, so
            // any referencing tables must be dropped before it.
            migrationBuilder.DropTable(
                name: "ClientReviews",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "ReviewQuestions",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "ClientReviewFinalResult",
                schema: "crm");
        }
    }
}
