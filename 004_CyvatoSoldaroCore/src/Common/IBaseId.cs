/*
 * Contracts for types that expose an integer Id, either required or nullable.
 */
namespace Cyvato.Soldaro.Core.Common
{
    public interface IBaseId
    {
        int Id { get; set; }
    }

    public interface IBaseIdNullable
    {
        int? Id { get; set; }
    }
}
