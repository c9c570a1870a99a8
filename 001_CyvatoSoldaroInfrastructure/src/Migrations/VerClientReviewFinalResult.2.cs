using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20241215223648_VerClientReviewFinalResult")]
    public partial class VerClientReviewFinalResult : Migration
    {
    }
}
