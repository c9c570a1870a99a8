/*
 * Pairs a repository for T with sync and async save calls that return success flags.
 */
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Core.Common.Interface;

public interface IUnitOfWork<T> where T : class
{
    IRepositoryApp<T> Table { get; }

    Task<bool> SaveAllAsync();

    bool SaveAll();
}
