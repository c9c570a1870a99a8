using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    public partial class AddServiceImagesTable : Migration
    {
    }
}
