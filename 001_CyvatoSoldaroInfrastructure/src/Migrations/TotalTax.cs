namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Cyvato.Soldaro.Infrastructure.Data;

    /// <inheritdoc />
    public partial class TotalTax : Migration
    {



    }
}
