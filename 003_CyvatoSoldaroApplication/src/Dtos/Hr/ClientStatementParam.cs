using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// Filter of the client statement; balances match exactly and From/To bound the creation date.
    /// </summary>
    public class ClientStatementParam : PaginationParam
    {
        public int? AgentCode { get; set; }
        public string? AgentName { get; set; }
        public string? Mobile { get; set; }
        public string? Email { get; set; }
        public int? CityCode { get; set; }
        public string? CityName { get; set; }
        public decimal? Dept { get; set; }
        public decimal? OpenBalance { get; set; }
        public decimal? Credit { get; set; }
        public decimal? TotalBalance { get; set; }
        public decimal? TotalDue { get; set; }
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
    }
}
