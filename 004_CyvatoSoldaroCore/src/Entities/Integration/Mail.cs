using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Integration;

/// <summary>
/// An internal mail message between users.
/// </summary>
[Table("Mails", Schema = "Media")]
public partial class Mail : BaseEntity
{
}
