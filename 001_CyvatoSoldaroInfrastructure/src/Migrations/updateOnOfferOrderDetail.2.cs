namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    using Cyvato.Soldaro.Infrastructure.Data;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    [DbContext(typeof(AppDbContext))]
    [Migration("20250323153936_updateOnOfferOrderDetail")]
    public partial class updateOnOfferOrderDetail : Migration
    {
    }
}
