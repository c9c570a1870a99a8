using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Cyvato.Soldaro.Infrastructure.Data;


namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20250121185703_AddRelationBetweenStockMasterAndDetails")]
    public partial class AddRelationBetweenStockMasterAndDetails : Migration
    {
    }
}
