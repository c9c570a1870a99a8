#nullable disable

namespace Cyvato.Soldaro.Infrastructure.Migrations {
    /// <inheritdoc />
    public partial class AddMessageColumnsInGeneralSettingTable : Microsoft.EntityFrameworkCore.Migrations.Migration {
    }
}
