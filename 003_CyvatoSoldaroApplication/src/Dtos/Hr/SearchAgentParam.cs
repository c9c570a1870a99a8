namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// Search of company clients by text or id, one page at a time (PageNumber starts at 1).
    /// </summary>
    public class SearchAgentParam
    {
        public string? Search { get; set; }
        public int? ClientId { get; set; }
        public int PageNumber { get; set; } = 1;
        public int PageSize { get; set; } = 10;
    }
}
