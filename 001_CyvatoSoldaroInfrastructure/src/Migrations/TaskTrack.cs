/*
 * An Entity Framework Core migration that adds two nullable datetime2 columns, ActualDateStart and
 * ActualDateEnd, to the Task.TaskMasters table, and removes them again on rollback.
 */
#nullable disable

using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

using System;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20241126214021_TaskTrack")]
    public partial class TaskTrack : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows receive NULL, so no default value is
            // needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "ActualDateEnd",
                schema: "Task",
                table: "TaskMasters",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "ActualDateStart",
                schema: "Task",
                table: "TaskMasters",
                type: "datetime2",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down undoes Up by dropping both columns, and any dates stored in them are lost.
            migrationBuilder.DropColumn(
                name: "ActualDateEnd",
                schema: "Task",
                table: "TaskMasters");

            migrationBuilder.DropColumn(
                name: "ActualDateStart",
                schema: "Task",
                table: "TaskMasters");
        }
    }
}
