using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Sales.Visit;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System.Collections.Generic;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public partial class TbServiceCategory : BaseLookupEntity
{
    /// <summary>
    /// Services belong to a category through TbService.ServiceCategoryCode. ImageUrl, PlatFrom and
    /// RefId are optional.
    /// </summary>
    public int ServiceCategoryCode { get; set; }

    public string? ServiceCategoryName { get; set; }

    public string? Notes { get; set;}
    public string? ImageUrl { get; set; }

    public bool IsItemStore { get; set; }

    /// <summary>
    /// As on TbService, this PlatFrom string is stored apart from the per-row Platform values in
    /// ServiceCategoryPlatForms.
    /// </summary>
    public string? PlatFrom { get; set; }
    public int? RefId { get; set; }


    /// <summary>
    /// No initializer, so this collection and VisitCategories are null on a new category until EF
    /// Core populates them.
    /// </summary>
    public virtual ICollection<ServiceCategoryPlatForm> ServiceCategoryPlatForms { get; set; }

    public virtual ICollection<VisitCategory> VisitCategories { get; set; }


    public virtual ICollection<TbAgentCartService> TbAgentCartServices { get; set; } = new List<TbAgentCartService>();

    public virtual ICollection<TbService> TbServices { get; set; } = new List<TbService>();


    public virtual ICollection<TbTeamServiceCategory> TbTeamServiceCategories { get; set; } = new List<TbTeamServiceCategory>();
}

public partial class ServiceCategoryPlatForm
{
    /// <summary>
    /// One row per category and Platform value. The property here is spelled Platform, while
    /// CityPlatform and BannerPlatForm use Platfrom.
    /// </summary>
    public int Id { get; set; }
    public int ServiceCategoryId { get; set; }

    public TbServiceCategory ServiceCategory { get; set; }
    public Common.Helper.Platform Platform { get; set; }

}

public partial class ServicePlatForm
{
    public int Id { get; set; }
    public int ServiceId { get; set; }

    public TbService? Service { get; set; }
    public Common.Helper.Platform Platform { get; set; }

}
public partial class ServiceImage :BaseEntity
{     
    /// <summary>
    /// Images are linked to their service by ServiceCode. IsPrimary is a per-row flag marking the
    /// main image.
    /// </summary>
    public int ServiceCode { get; set; }
    public string ImageUrl { get; set; }
    public bool IsPrimary { get; set; }

    public virtual TbService Service { get; set; }

}
