/*
 * Lookup of expense items with a code, an optional name and notes. TbExpensesOrders lists the
 * expense orders that use an item and starts empty.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System.Collections.Generic;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public partial class TbExpensesItem : BaseLookupEntity
{
    public int ExpensesItemCode { get; set; }

    public string? ExpensesItemName { get; set; }

    public string? Notes { get; set; }

    public virtual ICollection<TbExpensesOrder> TbExpensesOrders { get; set; } = new List<TbExpensesOrder>();
}
