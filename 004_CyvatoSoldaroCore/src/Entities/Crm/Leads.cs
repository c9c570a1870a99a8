using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Crm
{
    /// <summary>
    /// The table name comes from nameof, so renaming the class renames the table.
    /// </summary>
    [Table(nameof(Leads), Schema = "crm")]
    public class Leads : BaseEntity
    {
        public TbCity City { get; set; }
        public int CityId { get; set; }
        public int? VIPNumber { get; set; }
        /// <summary>
        /// Whole-number percentage, so a value such as 12.5 cannot be stored.
        /// </summary>
        public int? DiscuontPercentage { get; set; }

        public string Mobile { get; set; }
        public string Name { get; set; }
        public string? Email { get; set; }
        public TbChannel? Channel { get; set; }
        public int? ChannelId { get; set; }
        public LeadsTypes LeadsTypes { get; set; }
    }
}
