/*
 * Returns one page of results together with paging totals. Each factory runs two reads over the
 * source: one counts every item, and the other skips earlier pages and takes this page's items.
 * Both results go to the constructor, which stores the totals and copies the items into the list
 * itself.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Core.Common.Helper
{
    public class PagedList<T> : List<T>
    {
        public int CurrentPage { get; set; }
        public int TotalPages { get; set; }
        public int PageSize { get; set; }
        public int TotalItems { get; set; }

        public PagedList(List<T> items, int count, int pageNumber, int pageSize)
        {
            TotalItems = count;
            PageSize = pageSize;
            CurrentPage = pageNumber;
            // The result is rounded up so a partial last page counts: 45 items at page size 10
            // gives 4.5, so TotalPages is 5.
            TotalPages = (int)Math.Ceiling((double)count / (double)pageSize);
            AddRange(items);
        }

        /// <summary>
        /// CountAsync and ToListAsync need an Entity Framework async query provider; a plain
        /// in-memory IQueryable throws InvalidOperationException here.
        /// </summary>
        public static async Task<PagedList<T>> CreateAsync(IQueryable<T> source, int pageNumber, int pageSize)
        {
            var count = await source.CountAsync();
            // Pages start at 1: page 3 with size 10 skips 20 rows and takes the next 10. The count
            // runs first as its own round trip.
            var items = await source.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToListAsync();
            return new PagedList<T>(items, count, pageNumber, pageSize);
        }
        public static PagedList<T> Create(IQueryable<T> source, int pageNumber, int pageSize)
        {
            var count = source.Count();
            var items = source.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            return new PagedList<T>(items, count, pageNumber, pageSize);
        }

        /// <summary>
        /// The total comes from sourceCount and the rows from source, so counting can use a
        /// different query from paging; nothing checks that both describe the same set.
        /// </summary>
        public static async Task<PagedList<T>> CreateAsync(IQueryable<T> sourceCount, IQueryable<T> source, int pageNumber, int pageSize)
        {
            var count = await sourceCount.CountAsync();
            var items = await source.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToListAsync();
            return new PagedList<T>(items, count, pageNumber, pageSize);
        }

        /// <summary>
        /// Uses the same Entity Framework async extensions as CreateAsync, so the source's provider
        /// must support them.
        /// </summary>
        public static async Task<PagedList<T>> CreateMongoAsync(IQueryable<T> source, int pageNumber, int pageSize)
        {
            var count = await source.CountAsync();
            var items = await source.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToListAsync();
            return new PagedList<T>(items, count, pageNumber, pageSize);
        }

        /// <summary>
        /// This overload runs synchronously on an in-memory sequence and enumerates source twice,
        /// once to count and once to take the page.
        /// </summary>
        public static PagedList<T> CreateAsync(IEnumerable<T> source, int pageNumber, int pageSize)
        {
            var count = source.Count();
            var items = source.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            return new PagedList<T>(items, count, pageNumber, pageSize);
        }
    }
}
