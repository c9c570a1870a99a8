namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// Client drop-down filter: a name search, or a sales person's clients narrowed by group,
    /// city and region.
    /// </summary>
    public class SearchDropdwonParam
    {
        public string? Search { get; set; }
        public int? SalesPersonId { get; set; }
        public int? ClientGroupId { get; set; }
        public int? CityId { get; set; }
        public int? RegionId { get; set; }
    }
}
