namespace Cyvato.Soldaro.Infrastructure.Migrations
{
    using Cyvato.Soldaro.Infrastructure.Data;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    public partial class updateOnOfferOrderDetail : Migration
    {
    }
}
