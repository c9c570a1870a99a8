using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Cyvato.Soldaro.Infrastructure.Data;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    public partial class ClientReviewAnswerActionF : Migration
    {
    }
}
