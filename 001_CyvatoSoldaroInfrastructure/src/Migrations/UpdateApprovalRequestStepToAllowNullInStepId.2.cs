using Microsoft.EntityFrameworkCore.Migrations;
namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Data.AppDbContext))]
    [Migration("20250308115530_UpdateApprovalRequestStepToAllowNullInStepId")]
    public partial class UpdateApprovalRequestStepToAllowNullInStepId : Migration { }
}
