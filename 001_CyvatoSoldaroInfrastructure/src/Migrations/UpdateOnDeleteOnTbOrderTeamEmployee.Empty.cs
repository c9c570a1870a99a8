using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    public partial class UpdateOnDeleteOnTbOrderTeamEmployee : Migration
    {
    }
}
