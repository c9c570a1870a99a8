/*
 * Maps branches and two join tables that attach fiscal positions and taxes to a branch. Branch
 * reaches the join rows through BranchPositions and BranchTaxes, and FiscalPosition and TaxesID
 * hold the reverse collections.
 */
using Cyvato.Soldaro.Core.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;


[Table("Branchs", Schema = "hr")]
public class Branch : BaseEntity
{
    public string Name { get; set; }
    public string ApiId { get; set; }
    public ICollection<BranchTaxes> BranchTaxes { get; set; }
    public ICollection<BranchPositions> BranchPositions { get; set; }
}

[Table("BranchPositions", Schema = "hr")]
public class BranchPositions 
{
    public int BranchId { get; set; }
    public Branch Branch { get; set; }

    public int FiscalPositionId { get; set; }
    public FiscalPosition FiscalPosition { get; set; }
}
[Table("BranchTaxes", Schema = "hr")]
public class BranchTaxes
{
    public int BranchId { get; set; }
    public Branch Branch { get; set; }

    /// <summary>
    /// The name follows EF Core's convention of navigation name plus Id: TaxesID + Id gives
    /// TaxesIDId.
    /// </summary>
    public int TaxesIDId { get; set; }
    public TaxesID TaxesID { get; set; }
}
