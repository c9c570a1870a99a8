using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [DbContext(typeof(Infrastructure.Data.AppDbContext))]
    [Migration("20250106200714_UpdateOnDeleteOnTbOrderTeamEmployee")]
    public partial class UpdateOnDeleteOnTbOrderTeamEmployee : Migration
    {
    }
}
