/*
 * Join row that pairs a banner with one Common.Helper.Platform value and has its own Id.
 */
using Cyvato.Soldaro.Core.Common.Helper;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup;

public partial class BannerPlatForm
{
    public int Id { get; set; }
    public int BannerId { get; set; }

    public Entities.BasicData.TbBanner Banner { get; set; }
    public Common.Helper.Platform Platfrom { get; set; }

}
