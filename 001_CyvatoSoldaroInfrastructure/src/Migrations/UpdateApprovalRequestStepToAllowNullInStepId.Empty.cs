using Microsoft.EntityFrameworkCore.Migrations;
namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    public partial class UpdateApprovalRequestStepToAllowNullInStepId : Migration { }
}
