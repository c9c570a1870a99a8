namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// A saved location of a client.
    /// </summary>
    public class AgentLocationDto
    {
        public int Id { get; set; }
        public int AgentLocationCode { get; set; }
        public int AgentCode { get; set; }
        public int? CityCode { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? Lat { get; set; }
        public string? Lng { get; set; }
        public int? AlQismStoreCode { get; set; }
        public bool? IsMain { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// An extra location in the client form; a code of 0 adds it, another code edits that row.
    /// </summary>
    public class AgentLocationEditDto
    {
        public int AgentLocationCode { get; set; }
        public int CityCode { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? Lat { get; set; }
        public string? Lng { get; set; }
        public int? AlQismStoreCode { get; set; }
    }
}
