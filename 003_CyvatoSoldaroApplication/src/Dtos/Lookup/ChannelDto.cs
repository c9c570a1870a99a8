/*
 * Read and edit shapes of a channel lookup with a name, symbol, site URL and notes. The edit shape
 * lacks ChannelCode, so it never names the channel it changes, and every text field in it is
 * nullable.
 */
using Cyvato.Soldaro.Core.Common.Dto;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class ChannelDto : BaseLookupEntityGetDto
    {
        public int ChannelCode { get; set; }
        public string? ChannelName { get; set; }
        public string? Symbol { get; set; }
        public string? SiteUrl { get; set; }
        public string? Notes { get; set; }
    }

    public class ChannelEditDto
    {
        public string? ChannelName { get; set; }
        public string? Symbol { get; set; }
        public string? SiteUrl { get; set; }
        public string? Notes { get; set; }
        public bool IsActive { get; set; }
    }
}
