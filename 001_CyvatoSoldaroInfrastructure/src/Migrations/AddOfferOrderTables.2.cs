using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddOfferOrderTables : Migration
    {
    }
}
