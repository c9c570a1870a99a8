namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// Adds or edits one client location; an AgentCode of 0 first creates the client from
    /// AgentName and Mobile. IsSend also sends the client the invitation to place an order.
    /// </summary>
    public class LocationEditDto
    {
        public int Id { get; set; }
        public int AgentCode { get; set; }
        public string? AgentName { get; set; }
        public string? Mobile { get; set; }
        public int? CityCode { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? Lat { get; set; }
        public string? Lng { get; set; }
        public bool? IsMain { get; set; }
        public bool IsSend { get; set; }
        public int OrderCode { get; set; }
    }
}
