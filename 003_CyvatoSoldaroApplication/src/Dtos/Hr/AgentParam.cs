using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Hr;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// Filter of the client lists; a null or zero member applies no filter. CheckRole limits a
    /// user holding a viewByAssign permission to his own clients.
    /// </summary>
    public class AgentParam : PaginationParam
    {
        public int? AgentCode { get; set; }
        public string? AgentName { get; set; }
        public string? Mobile { get; set; }
        public int? CityCode { get; set; }
        public string? CityName { get; set; }
        public int? ChannelCode { get; set; }
        public string? ChannelName { get; set; }
        public int? BranchId { get; set; }
        public string? BranchName { get; set; }
        public string? VATNumber { get; set; }
        public string? CommercialRegistrationNumber { get; set; }
        public int? Status { get; set; }
        public ClientType? ClientType { get; set; }
        public int? CreditLimit { get; set; }
        public int? SalesPersonId { get; set; }
        public int? ClientGroupId { get; set; }
        public int? PriceListId { get; set; }
        public int? RegionId { get; set; }
        public bool? IsActive { get; set; }
        public ClientCategory? ClientCategory { get; set; }
        public bool CheckRole { get; set; } = true;
    }
}
