#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations {
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Cyvato.Soldaro.Infrastructure.Data.AppDbContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20241224215609_AddMessageColumnsInGeneralSettingTable")]
    public partial class AddMessageColumnsInGeneralSettingTable : Microsoft.EntityFrameworkCore.Migrations.Migration {
    }
}
