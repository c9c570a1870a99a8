using System.Linq.Expressions;

namespace Cyvato.Soldaro.Core.Common.Interface;

/// <summary>
/// Generic data access over one entity set: queries with optional includes, the tracked writes and
/// the commit calls. A commit is audited unless false is passed.
/// </summary>
public interface IRepositoryApp<T> where T : class
{
    IQueryable<T> GetAll(params Expression<Func<T, object>>[] includes);
    IQueryable<T> GetAll(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes);

    T GetById(object id);
    T GetById(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes);
    Task<T> GetByIdAsync(object id);
    Task<T> GetByIdAsync(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes);
    Task<T> Get(Expression<Func<T, bool>> predicate);
    Task<T> SingleOrDefaultAsync(Expression<Func<T, bool>> predicate);

    void Add(T entity);
    void AddRange(IEnumerable<T> entities);
    void Update(T entity);
    void UpdateRange(IEnumerable<T> entities);
    void Delete(T entity);
    void DeleteRange(IEnumerable<T> entities);

    bool SaveAll(bool audit = true);
    Task<bool> SaveAllAsync(bool audit = true);
}
