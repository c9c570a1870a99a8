using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class AddCancelReasonForOfferOrder : Migration
    {
    }
}
