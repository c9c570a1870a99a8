using System.Linq.Expressions;

namespace Cyvato.Soldaro.Core.Common.Interface;

/// <summary>
/// Generic data access over one entity set: queries with optional includes (as expressions or as
/// dotted paths), the tracked writes and the commit calls. A commit is audited unless false is
/// passed.
/// </summary>
public interface IRepositoryApp<T> where T : class
{
    IQueryable<T> GetAll(params Expression<Func<T, object>>[] includes);
    IQueryable<T> GetAll(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes);
    IQueryable<T> GetAllWithIncludeAsync(Expression<Func<T, bool>> predicate, params string[] includes);
    Task<List<T>> GetAllAsync(params Expression<Func<T, object>>[] includes);
    Task<List<T>> GetAllAsync(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes);
    Task<List<T>> SelectAllAsync(Expression<Func<T, bool>> predicate);

    /// <summary>
    /// The rows whose IsActive is true, narrowed by the predicate when one is given.
    /// </summary>
    Task<List<T>> GetAllAsyncActiveOnly(Expression<Func<T, bool>> predicate = null);

    T GetById(object id);
    T GetById(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes);
    Task<T> GetByIdAsync(object id);
    Task<T> GetByIdAsync(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes);
    Task<T> GetByIdWithIncludeAsync(Expression<Func<T, bool>> predicate, params string[] includes);
    Task<T> GetByIdWithIncludeAsNoTrack(Expression<Func<T, bool>> predicate, params string[] includes);

    /// <summary>
    /// The row whose first int property named ...Code holds the given code.
    /// </summary>
    Task<T> GetEntityByCodeAsync(int code);
    Task<T> Get(Expression<Func<T, bool>> predicate);
    Task<T> GetOneAsync(Expression<Func<T, bool>> predicate);
    Task<T> GetFirstOrDefaultAsync(Expression<Func<T, bool>> predicate);
    T SingleOrDefault(Expression<Func<T, bool>> predicate);
    Task<T> SingleOrDefaultAsync(Expression<Func<T, bool>> predicate);
    T First();
    Task<T> FirstAsync();

    TResult Max<TResult>(Expression<Func<T, TResult>> selector);
    Task<TResult> MaxAsync<TResult>(Expression<Func<T, TResult>> selector);
    Task<int> CountAsync(Expression<Func<T, bool>> predicate);
    Task<decimal> SumAsync(Expression<Func<T, bool>> predicate, Expression<Func<T, decimal>> selector);
    Task<bool> AnyAsync(Expression<Func<T, bool>> predicate);

    void Add(T entity);
    void AddRange(IEnumerable<T> entities);
    void Update(T entity);
    void UpdateRange(IEnumerable<T> entities);
    Task UpdateSave(T entity);
    void Delete(T entity);
    void DeleteRange(IEnumerable<T> entities);

    bool SaveAll(bool audit = true);
    Task<bool> SaveAllAsync(bool audit = true);
    Task<T> SingleOrDefaultAsync(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes);
}
