/*
 * Maps Sales.OfferOrderApprovals. Each row links to one OfferOrderMaster, which lists it in
 * OfferOrderApprovals, and carries no other fields of its own.
 */
using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
[Table("OfferOrderApprovals", Schema = "Sales")]
public class OfferOrderApproval : BaseEntity
{
    public int OfferOrderMasterId { get; set; }
    public OfferOrderMaster OfferOrderMaster { get; set; }
}
