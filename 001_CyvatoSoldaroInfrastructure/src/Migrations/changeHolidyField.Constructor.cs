/*
 * Declares this Entity Framework Core migration class with an empty public parameterless
 * constructor.
 */
namespace Cyvato.Soldaro.Infrastructure.Migrations;

using Microsoft.EntityFrameworkCore.Infrastructure;
using Cyvato.Soldaro.Infrastructure.Data;

public partial class changeHolidyField : global::Microsoft.EntityFrameworkCore.Migrations.Migration
{
    public changeHolidyField()
    {
    }
}
