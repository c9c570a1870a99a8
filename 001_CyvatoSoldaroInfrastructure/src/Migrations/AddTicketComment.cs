using Cyvato.Soldaro.Infrastructure.Data;

#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(AppDbContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20250227181657_AddTicketComment")]
    public partial class AddTicketComment : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
