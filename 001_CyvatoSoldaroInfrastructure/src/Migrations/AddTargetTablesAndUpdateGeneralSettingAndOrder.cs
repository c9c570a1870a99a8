using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Cyvato.Soldaro.Infrastructure.Data;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20250114205109_AddTargetTablesAndUpdateGeneralSettingAndOrder")]
    public partial class AddTargetTablesAndUpdateGeneralSettingAndOrder : Migration
    {
    }
}
