namespace Cyvato.Soldaro.Core.Common.Helper
{
    /// <summary>
    /// One id and name pair of a drop-down list.
    /// </summary>
    public record LookupItem<TId, TName>(TId Id, TName Name);
}
