using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Integration;

/// <summary>
/// An internal mail message from its creator to one recipient user.
/// </summary>
[Table("Mails", Schema = "Media")]
public partial class Mail : BaseEntity
{
    public int RecipientId { get; set; }
    public string Subject { get; set; }
    public string Body { get; set; }
    public DateTime MessageSent { get; set; }
    public bool IsRead { get; set; }
    public DateTime? MessageRead { get; set; }

    public virtual TbUser Recipient { get; set; }
}
