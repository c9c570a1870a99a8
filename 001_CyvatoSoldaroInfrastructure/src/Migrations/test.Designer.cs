#pragma warning disable 1591

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [DbContext(typeof(Cyvato.Soldaro.Infrastructure.Data.AppDbContext))]
    [Migration("20241209192240_test")]
    public partial class test : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(name: "FK_TbTeamServiceCategory_TbTeam", table: "TbTeamServiceCategory");

            migrationBuilder.DropForeignKey(name: "FK_TbTeamWorkTime_TbTeam", table: "TbTeamWorkTime");

            migrationBuilder.AddColumn<string>(name: "ModuleAppKey", schema: "Management", table: "ClaimAppView", type: "nvarchar(max)", nullable: true);

            migrationBuilder.AddColumn<string>(name: "ScreenAppKey", schema: "Management", table: "ClaimAppView", type: "nvarchar(max)", nullable: true);

            migrationBuilder.AddForeignKey(name: "FK_TbTeamServiceCategory_TbTeam", table: "TbTeamServiceCategory", column: "TeamCode", principalTable: "TbTeam", principalColumn: "TeamCode", onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(name: "FK_TbTeamWorkTime_TbTeam", table: "TbTeamWorkTime", column: "TeamCode", principalTable: "TbTeam", principalColumn: "TeamCode", onDelete: ReferentialAction.Cascade);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(name: "FK_TbTeamServiceCategory_TbTeam", table: "TbTeamServiceCategory");

            migrationBuilder.DropForeignKey(name: "FK_TbTeamWorkTime_TbTeam", table: "TbTeamWorkTime");

            migrationBuilder.DropColumn(name: "ModuleAppKey", schema: "Management", table: "ClaimAppView");

            migrationBuilder.DropColumn(name: "ScreenAppKey", schema: "Management", table: "ClaimAppView");

            migrationBuilder.AddForeignKey(name: "FK_TbTeamServiceCategory_TbTeam", table: "TbTeamServiceCategory", column: "TeamCode", principalTable: "TbTeam", principalColumn: "TeamCode");

            migrationBuilder.AddForeignKey(name: "FK_TbTeamWorkTime_TbTeam", table: "TbTeamWorkTime", column: "TeamCode", principalTable: "TbTeam", principalColumn: "TeamCode");
        }
    }
}
