#nullable disable
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddStocingMasterAndDetailsAndAddQuantityColumnInStoreItem : Migration
    {
    }
}
