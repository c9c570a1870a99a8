using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;
using Cyvato.Soldaro.Core.Common.Helper;

namespace Core.Common.Extensions
{
    public static class QueryableExtensions
    {
        /// <summary>
        /// Applies the predicate only when the condition holds; otherwise the query is unchanged.
        /// </summary>
        public static IQueryable<T> WhereIf<T>(this IQueryable<T> query, bool condition, Expression<Func<T, bool>> predicate)
        {
            return condition ? query.Where(predicate) : query;
        }

        /// <summary>
        /// One page of the query; pageNumber is 1-based.
        /// </summary>
        public static Task<PagedList<T>> ToPagedListAsync<T>(this IQueryable<T> query, int pageNumber, int pageSize)
        {
            return PagedList<T>.CreateAsync(query, pageNumber, pageSize);
        }

        /// <summary>
        /// The enum value's Display name when it has one, else its name.
        /// </summary>
        public static string GetEnumTitle(this Enum value)
        {
            var name = value.ToString();
            return value.GetType().GetField(name)?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? name;
        }
    }
}
