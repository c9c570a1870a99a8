/*
 * Moves the notifications table from schema SoldaroNotifications, where it is named Notification,
 * into schema Notifications under the name SoldaroNotifications. Its two indexes, primary key and
 * two foreign keys to TbUsers are renamed to match. Up drops the constraints, ensures the target
 * schema exists, renames the table and then its indexes, and re-adds the constraints under names
 * built from the new table name. Down runs the same sequence with old and new names swapped.
 */
#nullable disable

using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class ChangeTaleName : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both foreign keys carry the old table name in their names, so they are dropped here
            // and re-added at the end of Up under new names, with the same columns and principal.
            migrationBuilder.DropForeignKey(
                name: "FK_Notification_TbUsers_CreatorId",
                schema: "SoldaroNotifications",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_TbUsers_LastModifierId",
                schema: "SoldaroNotifications",
                table: "Notification");

            // Between this drop and the AddPrimaryKey step below, the table has no primary key.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Notification",
                schema: "SoldaroNotifications",
                table: "Notification");

            // EnsureSchema creates Notifications only if it does not exist yet. It must come
            // before RenameTable, which moves the table into that schema.
            migrationBuilder.EnsureSchema(
                name: "Notifications");

            // The table moves from schema SoldaroNotifications to schema Notifications and takes
            // the old schema's name as its own, so later steps address it as
            // Notifications.SoldaroNotifications.
            migrationBuilder.RenameTable(
                name: "Notification",
                schema: "SoldaroNotifications",
                newName: "SoldaroNotifications",
                newSchema: "Notifications");

            // The index renames run after the table rename, so they address the table by its new
            // schema and name. Only the index names change, not their columns.
            migrationBuilder.RenameIndex(
                name: "IX_Notification_LastModifierId",
                schema: "Notifications",
                table: "SoldaroNotifications",
                newName: "IX_SoldaroNotifications_LastModifierId");

            migrationBuilder.RenameIndex(
                name: "IX_Notification_CreatorId",
                schema: "Notifications",
                table: "SoldaroNotifications",
                newName: "IX_SoldaroNotifications_CreatorId");

            // The key is rebuilt on the same Id column, now named after the new table.
            migrationBuilder.AddPrimaryKey(
                name: "PK_SoldaroNotifications",
                schema: "Notifications",
                table: "SoldaroNotifications",
                column: "Id");

            // With NoAction, the database does not cascade a delete of a TbUsers row that
            // CreatorId still references.
            migrationBuilder.AddForeignKey(
                name: "FK_SoldaroNotifications_TbUsers_CreatorId",
                schema: "Notifications",
                table: "SoldaroNotifications",
                column: "CreatorId",
                principalTable: "TbUsers",
                principalColumn: "UserCode",
                onDelete: ReferentialAction.NoAction);

            // Same rule as the CreatorId key, applied to LastModifierId, which also points at
            // TbUsers.UserCode.
            migrationBuilder.AddForeignKey(
                name: "FK_SoldaroNotifications_TbUsers_LastModifierId",
                schema: "Notifications",
                table: "SoldaroNotifications",
                column: "LastModifierId",
                principalTable: "TbUsers",
                principalColumn: "UserCode",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down undoes Up step by step: constraints under the new names are dropped first, and
            // the old names are restored at the end.
            migrationBuilder.DropForeignKey(
                name: "FK_SoldaroNotifications_TbUsers_CreatorId",
                schema: "Notifications",
                table: "SoldaroNotifications");

            migrationBuilder.DropForeignKey(
                name: "FK_SoldaroNotifications_TbUsers_LastModifierId",
                schema: "Notifications",
                table: "SoldaroNotifications");

            migrationBuilder.DropPrimaryKey(
                name: "PK_SoldaroNotifications",
                schema: "Notifications",
                table: "SoldaroNotifications");

            // Up never drops the SoldaroNotifications schema, so it may still exist, and
            // EnsureSchema handles either case. Down leaves the Notifications schema in place.
            migrationBuilder.EnsureSchema(
                name: "SoldaroNotifications");

            // After this rename, every later Down step addresses the table as
            // SoldaroNotifications.Notification.
            migrationBuilder.RenameTable(
                name: "SoldaroNotifications",
                schema: "Notifications",
                newName: "Notification",
                newSchema: "SoldaroNotifications");

            migrationBuilder.RenameIndex(
                name: "IX_SoldaroNotifications_LastModifierId",
                schema: "SoldaroNotifications",
                table: "Notification",
                newName: "IX_Notification_LastModifierId");

            migrationBuilder.RenameIndex(
                name: "IX_SoldaroNotifications_CreatorId",
                schema: "SoldaroNotifications",
                table: "Notification",
                newName: "IX_Notification_CreatorId");

            // This restores the original key name on Id, so it matches what the earlier migrations
            // defined.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Notification",
                schema: "SoldaroNotifications",
                table: "Notification",
                column: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Notification_TbUsers_CreatorId",
                schema: "SoldaroNotifications",
                table: "Notification",
                column: "CreatorId",
                principalTable: "TbUsers",
                principalColumn: "UserCode",
                onDelete: ReferentialAction.NoAction);

            // This is the last step of Down; both user foreign keys are back under their
            // Notification names.
            migrationBuilder.AddForeignKey(
                name: "FK_Notification_TbUsers_LastModifierId",
                schema: "SoldaroNotifications",
                table: "Notification",
                column: "LastModifierId",
                principalTable: "TbUsers",
                principalColumn: "UserCode",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
