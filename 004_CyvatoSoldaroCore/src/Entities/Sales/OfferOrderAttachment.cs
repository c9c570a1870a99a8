/*
 * Maps Sales.OfferOrderAttachments: a file attached to an offer order, stored as a path and name
 * with an optional size. It derives from BaseId rather than BaseEntity.
 */
using Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
[Table("OfferOrderAttachments", Schema = "Sales")]
public class OfferOrderAttachment : BaseId
{
    public int OfferOrderMasterId { get; set; }
    public OfferOrderMaster OfferOrderMaster { get; set; }
    public string FilePath { get; set; }
    public string FileName { get; set; }
    public long? Size { get; set; }
}
