using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    public partial class ClientReviewActionMisMatch : Migration
    {
    }
}
