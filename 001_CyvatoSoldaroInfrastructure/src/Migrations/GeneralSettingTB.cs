#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    using Cyvato.Soldaro.Infrastructure.Data;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(AppDbContext))]
    [Migration("20241118230304_GeneralSettingTB")]
    public partial class GeneralSettingTB : Migration
    {
    }
}
