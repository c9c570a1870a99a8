using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(Data.AppDbContext))]
    [Migration("20241215121259_AddPoint")]
    public partial class AddPoint : Migration
    {
    }
}
