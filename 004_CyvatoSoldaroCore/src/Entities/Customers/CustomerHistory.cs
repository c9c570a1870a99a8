/*
 * Logs one change to a customer request: the action, the author and the change text.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using System;
using System.ComponentModel.DataAnnotations;


namespace Cyvato.Soldaro.Core.Entities.Customers
{
    public class CustomerHistory : BaseEntity
    {
        public int CustomerId { get; set; }
        public string Action { get; set; }
        /// <summary>
        /// UtcNow is read at construction, and EF overwrites it with the stored value when loading
        /// rows.
        /// </summary>
        public DateTime ChangedDate { get; set; } = DateTime.UtcNow;
        public string ChangedBy { get; set; }
        public string Changes { get; set; }

        public virtual CustomerRequest Customer { get; set; }
    }
}
