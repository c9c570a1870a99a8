using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Core.Entities.Soldaro;

/// <summary>
/// One expense spent against an expenses item, with its attached receipt.
/// </summary>
public partial class TbExpensesOrder : BaseLookupEntity
{
    public int ExpensesOrderCode { get; set; }

    public int ExpensesItemCode { get; set; }

    public decimal ExpensesValue { get; set; }

    public DateTime ExpensesDate { get; set; }

    public string? AttachFilePath { get; set; }

    public string? Notes { get; set; }

    public virtual TbExpensesItem ExpensesItemCodeNavigation { get; set; } = null!;
}
