using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Cyvato.Soldaro.Infrastructure.Migrations;

/// <inheritdoc />
[DbContext(typeof(Data.AppDbContext))]
[Migration("20241215154634_ReviewClientKey")]
public partial class ReviewClientKey : Migration
{
}
