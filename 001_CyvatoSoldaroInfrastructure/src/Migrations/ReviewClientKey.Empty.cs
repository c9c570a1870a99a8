using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Cyvato.Soldaro.Infrastructure.Migrations;

/// <inheritdoc />
public partial class ReviewClientKey : Migration
{
}
