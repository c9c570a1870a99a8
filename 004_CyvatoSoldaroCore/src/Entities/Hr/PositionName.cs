/*
 * Maps hr.PositionNames, a lookup of position titles in English and Arabic with an IsActive flag,
 * which Position rows refer to by PositionNameId.
 */
using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Hr;
[Table("PositionNames", Schema = "hr")]
public class PositionName : BaseEntity
{
    public string NameEn { get; set; }
    public string NameAr { get; set; }
    public bool IsActive { get; set; }
}
