/*
 * Maps to hr.OrderTarget and stores a Cost for the span from DateFrom to DateTo with an optional
 * note; nothing here checks that DateFrom comes first.
 */
using Cyvato.Soldaro.Core.Common;

using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Order
{
    [Table("OrderTarget", Schema = "hr")]
    public class OrderTarget : BaseEntity
    {
        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        public decimal Cost { get; set; }

        public string? Note { get; set; }
    }
}
