namespace Core.Common.Dto
{
    /// <summary>
    /// Drop-down row of an entity keyed by Id.
    /// </summary>
    public class BaseListDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Drop-down row of a lookup keyed by its Code column.
    /// </summary>
    public class BaseCodeListDto
    {
        public int Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Drop-down row carrying both the Arabic and the English name.
    /// </summary>
    public class BaseMainListDto
    {
        public int Id { get; set; }
        public string NameAR { get; set; }
        public string NameEn { get; set; }
    }
}
