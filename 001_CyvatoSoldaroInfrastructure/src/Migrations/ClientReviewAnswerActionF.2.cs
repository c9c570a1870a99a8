using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Cyvato.Soldaro.Infrastructure.Data;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20241219173312_ClientReviewAnswerActionF")]
    public partial class ClientReviewAnswerActionF : Migration
    {
    }
}
