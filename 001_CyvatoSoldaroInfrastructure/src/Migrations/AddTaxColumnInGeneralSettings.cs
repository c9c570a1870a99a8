using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250102174429_AddTaxColumnInGeneralSettings")]
    public partial class AddTaxColumnInGeneralSettings : Migration
    {
    }
}
