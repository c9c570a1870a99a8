using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Infrastructure.Data
{
    /// <summary>
    /// The model rules of AppDbContext: the Identity tables, the configurations of this assembly,
    /// and the keys and foreign keys that the scaffolded tables name by convention.
    /// </summary>
    public partial class AppDbContext
    {
        public DbSet<FiscalPosition> FiscalPositions { get; set; }
        public DbSet<BranchPositions> BranchPositions { get; set; }
        public DbSet<TaxesID> TaxesIDs { get; set; }
        public DbSet<BranchTaxes> BranchTaxes { get; set; }
        public DbSet<Core.Entities.Finance.ClientCollection> ClientCollections { get; set; }
        public DbSet<Core.Entities.Integration.OutSystem> OutSystems { get; set; }

        /// <summary>Creates the views of Data/Views.sql in a database that EnsureCreated has just made.</summary>
        public void CreateViews()
        {
            using var views = new StreamReader(typeof(AppDbContext).Assembly.GetManifestResourceStream("Cyvato.Soldaro.Infrastructure.Data.Views.sql")!);
            foreach (var view in views.ReadToEnd().Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                Database.ExecuteSqlRaw(view);
        }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            base.OnModelCreating(builder);
            builder.ApplyConfigurationsFromAssembly(typeof(AppDbContext).Assembly);

            builder.Entity<Hash>().HasKey(e => new { e.Key, e.Field });
            builder.Entity<JobParameter>().HasKey(e => new { e.JobId, e.Name });
            builder.Entity<JobQueue>().HasKey(e => new { e.Queue, e.Id });
            builder.Entity<List>().HasKey(e => new { e.Key, e.Id });
            builder.Entity<Set>().HasKey(e => new { e.Key, e.Value });
            builder.Entity<State>().HasKey(e => new { e.JobId, e.Id });
            builder.Entity<TbOrderReview>().HasKey(e => e.ReviewCode);

            builder.Entity<Department>().HasOne(e => e.HeadOfDepartment).WithMany().HasForeignKey(e => e.HeadOfDepartmentId);
            builder.Entity<Position>().HasOne(e => e.Department).WithMany(e => e.Positions).HasForeignKey(e => e.DepartmentId);
            builder.Entity<ServiceImage>().HasOne(e => e.Service).WithMany(e => e.ServiceImages).HasForeignKey(e => e.ServiceCode);

            foreach (var entity in builder.Model.GetEntityTypes().Where(e => !e.IsOwned() && e.BaseType == null).ToList())
            {
                var type = builder.Entity(entity.ClrType);
                // A scaffolded table TbXxx is keyed by its XxxCode column, a link table by the ids
                // of the rows it links; a view has no key.
                if (entity.FindPrimaryKey() == null)
                {
                    var code = entity.ClrType.GetProperty(entity.ClrType.Name.Replace("Tb", string.Empty) + "Code");
                    var links = entity.ClrType.GetProperties()
                        .Where(p => p.Name.EndsWith("Id") && entity.ClrType.GetProperty(p.Name[..^2]) != null).Select(p => p.Name).ToArray();
                    if (entity.ClrType.Name.StartsWith("Vw") || code == null && links.Length < 2)
                        type.HasNoKey();
                    else if (code != null)
                        type.HasKey(code.Name);
                    else
                        type.HasKey(links);
                }
                // A navigation XxxNavigation goes through the column Xxx.
                foreach (var navigation in entity.ClrType.GetProperties().Where(p => p.Name.EndsWith("Navigation") && !p.PropertyType.IsGenericType))
                {
                    var column = navigation.Name[..^"Navigation".Length];
                    if (entity.ClrType.GetProperty(column) == null)
                        continue;
                    var inverse = navigation.PropertyType.GetProperties()
                        .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericArguments()[0] == entity.ClrType).ToList();
                    type.HasOne(navigation.PropertyType, navigation.Name)
                        .WithMany(inverse.Count == 1 ? inverse[0].Name : null)
                        .HasForeignKey(column);
                }
            }

            // Read models over the order tables: views of Data/Views.sql, which CreateViews makes.
            builder.Entity<OrderDetailVM>().ToView("OrderDetailVM");
            builder.Entity<Core.Entities.Invoice.VwInvoice>().ToView("VwInvoice");
            builder.Entity<VwOrder>().ToView("VwOrder");
            builder.Entity<VwCampaignAgent>().ToView("VwCampaignAgent");

            // The order, invoice and team classes number these rows themselves (the highest code plus one).
            foreach (var numbered in new[] { typeof(TbOrder), typeof(TbOrderService), typeof(TbOrderTeam), typeof(TbOrderLocation),
                         typeof(TbOrderPayment), typeof(TbOrderTeamEmployee), typeof(Core.Entities.Invoice.TbInvoice), typeof(Core.Entities.Invoice.TbInvoiceService),
                         typeof(TbTeamServiceCategory), typeof(TbTeamWorkTime) })
                builder.Entity(numbered).Property(numbered.Name.Replace("Tb", string.Empty) + "Code").ValueGeneratedNever();
        }
    }
}
