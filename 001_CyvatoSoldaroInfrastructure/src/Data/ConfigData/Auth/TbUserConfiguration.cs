/*
 * Maps the TbUser entity to a table named TbUsers, under the context's default schema.
 */
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Cyvato.Soldaro.Infrastructure.Data.ConfigData.Auth
{
    public class TbUserConfiguration : IEntityTypeConfiguration<TbUser>
    {
        public void Configure(EntityTypeBuilder<TbUser> builder)
        {
            builder.ToTable("TbUsers");
        }
    }

}
