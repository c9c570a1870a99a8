/*
 * Maps fiscal positions and taxes in the hr schema. Each is linked to branches through the
 * BranchPositions and BranchTaxes join rows. TaxesID adds a TaxType, an active flag and an invoice
 * label.
 */
using Cyvato.Soldaro.Core.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

[Table("FiscalPositions", Schema = "hr")]

public class FiscalPosition : BaseEntity
{
    public string Name { get; set; }
    public int Sequence { get; set; }
    public string ApiId { get; set; }

    public ICollection<BranchPositions> BranchPositions { get; set; }

}
[Table("TaxesIDs", Schema = "hr")]
public class TaxesID : BaseEntity
{
    public string Name { get; set; }
    public TaxType Type { get; set; }
    public bool IsActive { get; set; }
    public string LabelOnInvoices { get; set; }
    public string ApiId { get; set; }
    public ICollection<BranchTaxes> BranchTaxes { get; set; }

}
