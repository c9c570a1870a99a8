#pragma warning disable 1591

using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class changeEmployeeTable : Migration
    {
    }
}
