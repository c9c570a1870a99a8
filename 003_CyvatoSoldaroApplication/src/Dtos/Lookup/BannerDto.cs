using Cyvato.Soldaro.Core.Common.Dto;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class BannerDto : BaseLookupEntityGetDto
    {
        public int BannerCode { get; set; }
        public string BannerName { get; set; }
        public string ImageUrl { get; set; }
    }

    /// <summary>
    /// Banner create or edit; an edit without Image keeps the stored image.
    /// </summary>
    public class BannerEditDto
    {
        public string BannerName { get; set; }
        public bool IsActive { get; set; }
        public IFormFile? Image { get; set; }
    }
}
