using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Identity.Management
{
    /// <summary>
    /// A permission module, such as "sales"; its permissions are the ClaimApp rows under it.
    /// </summary>
    [Table("ModulesApp", Schema = "Management")]
    public class ModuleApp
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public virtual ICollection<ClaimApp> ClaimsApp { get; set; } = new List<ClaimApp>();
    }

    /// <summary>
    /// One permission, such as "salesOrder.view"; roles hold it as a role claim of that value.
    /// </summary>
    [Table("ClaimsApp", Schema = "Management")]
    public class ClaimApp
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ModuleAppId { get; set; }
        public virtual ModuleApp ModuleApp { get; set; }
    }

    [Table("ScreensApp", Schema = "Management")]
    public class ScreenApp
    {
        public int Id { get; set; }
    }

    [Table("Languages", Schema = "Management")]
    public class Language
    {
        public int Id { get; set; }
    }

    [Table("LanguageKeys", Schema = "Management")]
    public class LanguageKey
    {
        public int Id { get; set; }
    }

    [Table("LanguageTexts", Schema = "Management")]
    public class LanguageText
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Read model of a database view; keyless.
    /// </summary>
    [Table("LanguageKeysView", Schema = "Management")]
    public class LanguageKeysView
    {
        public int LanguageKeyId { get; set; }
    }

    /// <summary>
    /// Read model of a database view; keyless.
    /// </summary>
    [Table("ClaimAppView", Schema = "Management")]
    public class ClaimAppView
    {
        public int ClaimAppId { get; set; }
    }
}
