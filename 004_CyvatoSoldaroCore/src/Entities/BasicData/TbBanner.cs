/*
 * Describes a banner by code, name and image URL, with lookup audit fields, and links it to the
 * platforms it appears on.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Dtos.message;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Core.Entities.BasicData
{
    public class TbBanner : BaseLookupEntity
    {
        public int BannerCode { get; set; }

        /// <summary>
        /// null! only silences the nullable warning; the value stays null until set.
        /// </summary>
        public string BannerName { get; set; } = null!;

        public string ImageUrl { get; set; } = null!;

        public virtual ICollection<BannerPlatForm> BannerPlatForms { get; set; }
    }




}
