/*
 * Reverts the database schema by dropping tables in three groups: job-storage tables under the
 * HangFire schema, user, role and claim tables under the Management schema, and Tb-prefixed
 * application tables with no schema given. Each DropTable call only records an operation. EF Core
 * turns the recorded list into SQL and runs it in the order written when this migration is
 * reverted. Names such as JobParameter, State and UsersRoles come before Job and Roles, and the Tb
 * detail tables come before TbAgent, TbOrder and TbService, so any table that others point to by
 * foreign key is dropped after them.
 */
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class Init : Migration
    {

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a table also discards its rows, so rolling back this migration loses
            // everything stored in these tables. Nothing here copies data out first.
            migrationBuilder.DropTable(
                name: "AggregatedCounter",
                schema: "HangFire");

            migrationBuilder.DropTable(
                name: "Counter",
                schema: "HangFire");

            migrationBuilder.DropTable(
                name: "Hash",
                schema: "HangFire");

            migrationBuilder.DropTable(
                name: "JobParameter",
                schema: "HangFire");

            migrationBuilder.DropTable(
                name: "JobQueue",
                schema: "HangFire");

            migrationBuilder.DropTable(
                name: "List",
                schema: "HangFire");

            // RolesClaims goes early, but Roles itself waits until after UserClaims, UserLogins,
            // UsersRoles and UserTokens are gone.
            migrationBuilder.DropTable(
                name: "RolesClaims",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "Schema",
                schema: "HangFire");

            migrationBuilder.DropTable(
                name: "Server",
                schema: "HangFire");

            migrationBuilder.DropTable(
                name: "Set",
                schema: "HangFire");

            // With no schema argument the table is looked up in the connection's default schema.
            // The name, including its trailing dollar sign, is passed as it stands and delimited
            // by the SQL generator.
            migrationBuilder.DropTable(
                name: "Sheet1$");

            migrationBuilder.DropTable(
                name: "State",
                schema: "HangFire");

            // From here on, most tables omit the schema and so resolve to the default schema,
            // unlike the HangFire and Management groups.
            migrationBuilder.DropTable(
                name: "TbAdvVisitor");

            migrationBuilder.DropTable(
                name: "TbAgentCare");

            migrationBuilder.DropTable(
                name: "TbAgentCartService");

            migrationBuilder.DropTable(
                name: "TbAgentDevice");

            migrationBuilder.DropTable(
                name: "TbAgentLocation");

            migrationBuilder.DropTable(
                name: "TbAgentNotification");

            migrationBuilder.DropTable(
                name: "TbAgentPayment");

            migrationBuilder.DropTable(
                name: "TbAgentToken");

            migrationBuilder.DropTable(
                name: "TbAuthority");

            migrationBuilder.DropTable(
                name: "TbBanners");

            migrationBuilder.DropTable(
                name: "TbCampaignAgents");

            migrationBuilder.DropTable(
                name: "TbCampaignConditions");

            migrationBuilder.DropTable(
                name: "TbEvaluationService");

            migrationBuilder.DropTable(
                name: "TbExpensesOrder");

            migrationBuilder.DropTable(
                name: "TbInvoiceAttachImage");

            migrationBuilder.DropTable(
                name: "TbInvoiceService");

            migrationBuilder.DropTable(
                name: "TbOfferServices");

            migrationBuilder.DropTable(
                name: "TbOrderLocation");

            migrationBuilder.DropTable(
                name: "TbOrderPayment");

            migrationBuilder.DropTable(
                name: "TbOrderReopenTeam");

            migrationBuilder.DropTable(
                name: "TbOrderReview");

            migrationBuilder.DropTable(
                name: "TbOrderService");

            migrationBuilder.DropTable(
                name: "TbOrderTeamEmployee");

            migrationBuilder.DropTable(
                name: "TbSetting");

            migrationBuilder.DropTable(
                name: "TbTeamEmployee");

            migrationBuilder.DropTable(
                name: "TbTeamServiceCategory");

            migrationBuilder.DropTable(
                name: "TbTeamWorkTime");

            migrationBuilder.DropTable(
                name: "TbTempCampaignConditions");

            migrationBuilder.DropTable(
                name: "UserClaims",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "UserLogins",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "UsersRoles",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "UserTokens",
                schema: "Management");

            // Job is dropped only after JobParameter, JobQueue and State. If those tables
            // reference Job by foreign key, moving this call above them would make the database
            // reject the drop.
            migrationBuilder.DropTable(
                name: "Job",
                schema: "HangFire");

            // TbAgentCart follows TbAgentCartService, so the cart's dependent rows are removed
            // before the cart table.
            migrationBuilder.DropTable(
                name: "TbAgentCart");

            migrationBuilder.DropTable(
                name: "TbObjects");

            migrationBuilder.DropTable(
                name: "TbCampaignType");

            migrationBuilder.DropTable(
                name: "TbCampaigns");

            migrationBuilder.DropTable(
                name: "TbExpensesItem");

            migrationBuilder.DropTable(
                name: "TbInvoice");

            migrationBuilder.DropTable(
                name: "TbOffers");

            migrationBuilder.DropTable(
                name: "TbOrderTeam");

            // Roles comes after RolesClaims and UsersRoles, the tables that name a role.
            migrationBuilder.DropTable(
                name: "Roles",
                schema: "Management");

            migrationBuilder.DropTable(
                name: "TbPaymentType");

            migrationBuilder.DropTable(
                name: "TbOfferType");

            // TbOrder is dropped after every TbOrder-prefixed table and after TbInvoice and
            // TbExpensesOrder. Adding a new order-related table means putting its drop above this
            // line.
            migrationBuilder.DropTable(
                name: "TbOrder");

            migrationBuilder.DropTable(
                name: "TbWorkTimes");

            // TbUsers follows the Management user tables and the order tables dropped above it.
            migrationBuilder.DropTable(
                name: "TbUsers");

            migrationBuilder.DropTable(
                name: "TbCancelReason");

            migrationBuilder.DropTable(
                name: "TbEvaluationFinish");

            migrationBuilder.DropTable(
                name: "TbReturnReason");

            migrationBuilder.DropTable(
                name: "TbEmployee");

            migrationBuilder.DropTable(
                name: "TbGroups");

            migrationBuilder.DropTable(
                name: "TbEvaluation");

            migrationBuilder.DropTable(
                name: "TbDistrict");

            migrationBuilder.DropTable(
                name: "TbPending");

            migrationBuilder.DropTable(
                name: "TbTeam");

            // TbAgent waits until all TbAgent-prefixed tables and TbCampaignAgents have been
            // dropped.
            migrationBuilder.DropTable(
                name: "TbAgent");

            migrationBuilder.DropTable(
                name: "TbService");

            migrationBuilder.DropTable(
                name: "TbAgentAddStatus");

            migrationBuilder.DropTable(
                name: "TbChannel");

            migrationBuilder.DropTable(
                name: "TbCity");

            migrationBuilder.DropTable(
                name: "TbServiceCategory");

            // TbServiceCategory and TbServiceTypes are dropped last, after TbService and
            // TbTeamServiceCategory. Reordering these final calls could leave a dependent table
            // still in place when its target is removed.
            migrationBuilder.DropTable(
                name: "TbServiceTypes");
        }
    }
}
