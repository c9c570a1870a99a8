/*
 * A generic EF Core repository over AppDbContext. Queries return IQueryable or run through the
 * async EF operators. Add, Update and Delete only mark entities in the change tracker, and nothing
 * is written until a save method runs. By default a save snapshots tracked changes, calls
 * SaveChanges, then writes one audit row per changed entity through ILogCustom. The context is
 * shared per scope, so a save commits changes made through any repository on that context.
 */
using System.Linq.Expressions;
using System.Text.Json;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Dtos.Audit;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Core.Identity.Management;
using Cyvato.Soldaro.Infrastructure.Data;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Infrastructure.Repository
{
    /// <summary>
    /// IRepositoryApp over AppDbContext. Saves are audited through ILogCustom unless the caller
    /// passes false.
    /// </summary>
    public class RepositoryApp<T> : IRepositoryApp<T> where T : class
    {
        /// <summary>
        /// This is the same context instance the other repositories in the scope use, and its
        /// change tracker holds every pending change.
        /// </summary>
        protected readonly AppDbContext _db;
        protected readonly ILogCustom _logCustom;

        public RepositoryApp(AppDbContext db, ILogCustom logCustom)
        {
            _db = db;
            _logCustom = logCustom;
        }

        public IQueryable<T> GetAll(params Expression<Func<T, object>>[] includes) => Include(_db.Set<T>(), includes);

        public IQueryable<T> GetAll(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes)
            => Include(_db.Set<T>().Where(predicate), includes);

        /// <summary>
        /// Builds the query but does not run it. Each string is an include path, applied in order.
        /// </summary>
        public IQueryable<T> GetAllWithIncludeAsync(Expression<Func<T, bool>> predicate, params string[] includes)
            => includes.Aggregate(_db.Set<T>().Where(predicate), (query, path) => query.Include(path));

        public Task<List<T>> GetAllAsync(params Expression<Func<T, object>>[] includes) => GetAll(includes).ToListAsync();

        public Task<List<T>> GetAllAsync(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes)
            => GetAll(predicate, includes).ToListAsync();

        public Task<List<T>> SelectAllAsync(Expression<Func<T, bool>> predicate) => GetAll(predicate).ToListAsync();

        /// <summary>
        /// A null predicate matches every row. The entity must map a bool IsActive property, or EF
        /// cannot translate EF.Property and the query fails when run.
        /// </summary>
        public Task<List<T>> GetAllAsyncActiveOnly(Expression<Func<T, bool>> predicate = null)
            => GetAll(predicate ?? (_ => true)).Where(e => EF.Property<bool>(e, "IsActive")).ToListAsync();

        /// <summary>
        /// Find checks the change tracker before querying, so an already-tracked entity returns
        /// without a database round trip. For a single-column key, the id must have the key's type.
        /// </summary>
        public T GetById(object id) => _db.Set<T>().Find(id);

        public T GetById(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes)
            => GetAll(predicate, includes).FirstOrDefault();

        public async Task<T> GetByIdAsync(object id) => await _db.Set<T>().FindAsync(id);

        public Task<T> GetByIdAsync(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes)
            => GetAll(predicate, includes).FirstOrDefaultAsync();

        public Task<T> GetByIdWithIncludeAsync(Expression<Func<T, bool>> predicate, params string[] includes)
            => GetAllWithIncludeAsync(predicate, includes).FirstOrDefaultAsync();

        /// <summary>
        /// The row is not tracked, so changing it has no effect on the next save unless it is
        /// passed to Update.
        /// </summary>
        public Task<T> GetByIdWithIncludeAsNoTrack(Expression<Func<T, bool>> predicate, params string[] includes)
            => GetAllWithIncludeAsync(predicate, includes).AsNoTracking().FirstOrDefaultAsync();

        public Task<T> GetEntityByCodeAsync(int code)
        {
            // Uses the first public int property whose name ends in Code, in the order
            // GetProperties returns. A type without such a property throws from First.
            var codeProperty = typeof(T).GetProperties().First(p => p.Name.EndsWith("Code") && p.PropertyType == typeof(int));
            var parameter = Expression.Parameter(typeof(T), "entity");
            var equals = Expression.Equal(Expression.Property(parameter, codeProperty), Expression.Constant(code));
            return Get(Expression.Lambda<Func<T, bool>>(equals, parameter));
        }

        public Task<T> Get(Expression<Func<T, bool>> predicate) => _db.Set<T>().FirstOrDefaultAsync(predicate);

        public Task<T> GetOneAsync(Expression<Func<T, bool>> predicate) => Get(predicate);

        public Task<T> GetFirstOrDefaultAsync(Expression<Func<T, bool>> predicate) => Get(predicate);

        public T SingleOrDefault(Expression<Func<T, bool>> predicate) => _db.Set<T>().SingleOrDefault(predicate);

        public Task<T> SingleOrDefaultAsync(Expression<Func<T, bool>> predicate) => _db.Set<T>().SingleOrDefaultAsync(predicate);

        public T First() => _db.Set<T>().First();

        public Task<T> FirstAsync() => _db.Set<T>().FirstAsync();

        public TResult Max<TResult>(Expression<Func<T, TResult>> selector) => _db.Set<T>().Max(selector);

        public Task<TResult> MaxAsync<TResult>(Expression<Func<T, TResult>> selector) => _db.Set<T>().MaxAsync(selector);

        public Task<int> CountAsync(Expression<Func<T, bool>> predicate) => _db.Set<T>().CountAsync(predicate);

        public Task<decimal> SumAsync(Expression<Func<T, bool>> predicate, Expression<Func<T, decimal>> selector)
            => _db.Set<T>().Where(predicate).SumAsync(selector);

        public Task<bool> AnyAsync(Expression<Func<T, bool>> predicate) => _db.Set<T>().AnyAsync(predicate);

        public void Add(T entity) => _db.Set<T>().Add(entity);

        public void AddRange(IEnumerable<T> entities) => _db.Set<T>().AddRange(entities);

        /// <summary>
        /// Update marks the entity and every entity reachable from it. With database-generated
        /// keys, entities with a key set become Modified and those without one become Added.
        /// </summary>
        public void Update(T entity) => _db.Set<T>().Update(entity);

        public void UpdateRange(IEnumerable<T> entities) => _db.Set<T>().UpdateRange(entities);

        public async Task UpdateSave(T entity)
        {
            Update(entity);
            await SaveAllAsync();
        }

        public void Delete(T entity) => _db.Set<T>().Remove(entity);

        public void DeleteRange(IEnumerable<T> entities) => _db.Set<T>().RemoveRange(entities);

        /// <summary>
        /// Returns true when at least one row was written. The snapshot comes first because
        /// SaveChanges resets entries to Unchanged and overwrites original values. If SaveChanges
        /// throws, no audit is written.
        /// </summary>
        public bool SaveAll(bool audit = true)
        {
            var entries = audit ? Audits() : null;
            var saved = _db.SaveChanges() > 0;
            WriteAudits(entries);
            return saved;
        }

        public async Task<bool> SaveAllAsync(bool audit = true)
        {
            var entries = audit ? Audits() : null;
            var saved = await _db.SaveChangesAsync() > 0;
            WriteAudits(entries);
            return saved;
        }

        public Task<T> SingleOrDefaultAsync(Expression<Func<T, bool>> predicate, params Expression<Func<T, object>>[] includes)
            => GetAll(predicate, includes).SingleOrDefaultAsync();

        private static IQueryable<T> Include(IQueryable<T> query, Expression<Func<T, object>>[] includes)
        {
            foreach (var include in includes)
                query = query.Include(include);
            return query;
        }

        /// <summary>
        /// Takes the old and new values of every added, changed or deleted row before the save
        /// replaces them; keys generated by the database are read after the save.
        /// </summary>
        private List<AuditEntry> Audits()
        {
            var audits = new List<AuditEntry>();
            foreach (var entry in _db.ChangeTracker.Entries())
            {
                // Unchanged entries are skipped, so reading an entity without changing it leaves
                // no audit.
                if (entry.State is not (EntityState.Added or EntityState.Modified or EntityState.Deleted))
                    continue;
                var audit = new AuditEntry(entry) { TableName = entry.Metadata.GetTableName() ?? entry.Metadata.ClrType.Name };
                foreach (var property in entry.Properties)
                {
                    var name = property.Metadata.Name;
                    // Added rows record only new values and deleted rows only old values. Modified
                    // rows record every old value but only the changed columns as new, so editing
                    // a name gives full OldValues and a one-entry NewValues.
                    if (entry.State != EntityState.Added)
                        audit.OldValues[name] = property.OriginalValue;
                    if (entry.State != EntityState.Deleted && (entry.State == EntityState.Added || property.IsModified))
                        audit.NewValues[name] = property.CurrentValue;
                }
                audits.Add(audit);
            }
            return audits;
        }

        private void WriteAudits(List<AuditEntry> audits)
        {
            if (audits == null)
                return;
            foreach (var audit in audits)
            {
                // Keys are read after the save, so a key the database assigned shows its stored
                // value rather than a temporary one.
                foreach (var key in audit.Entry.Properties.Where(p => p.Metadata.IsPrimaryKey()))
                    audit.KeyValues[key.Metadata.Name] = key.CurrentValue;
                // The audit type follows from which dictionary is empty: no old values means
                // added, no new values means deleted, anything else is an edit.
                _logCustom.Info(new Audit
                {
                    Type = audit.OldValues.Count == 0 ? AuditType.register : audit.NewValues.Count == 0 ? AuditType.delete : AuditType.edit,
                    TableName = audit.TableName,
                    PrimaryKey = JsonSerializer.Serialize(audit.KeyValues),
                    OldValues = audit.OldValues.Count == 0 ? null : JsonSerializer.Serialize(audit.OldValues),
                    NewValues = audit.NewValues.Count == 0 ? null : JsonSerializer.Serialize(audit.NewValues),
                });
            }
        }
    }
}
