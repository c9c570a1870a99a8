using System.Linq.Expressions;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Dto;

namespace Cyvato.Soldaro.Infrastructure.Services.Common
{
    public partial class LookUpBusinessCommon<T, TDtoGet, TEdit, TPagination>
        where T : BaseLookupEntity
        where TDtoGet : class
        where TEdit : class
        where TPagination : IPaginationParam
    {
        /// <summary>
        /// The highest value of the named int code column over all rows, deleted ones included;
        /// 0 for an empty table.
        /// </summary>
        private int GetMaxCodeFromDb(string propertyName)
        {
            var parameter = Expression.Parameter(typeof(T), "x");
            var code = Expression.Convert(Expression.Property(parameter, propertyName), typeof(int?));
            return _repo.GetAll().Max(Expression.Lambda<Func<T, int?>>(code, parameter)) ?? 0;
        }

        /// <summary>
        /// The row with the given code, with every navigation of the row loaded.
        /// </summary>
        protected T GetEntityByCodeWithIncludeAsync(int code)
        {
            var codeProperty = typeof(T).GetProperties().First(p => p.Name.EndsWith("Code") && p.PropertyType == typeof(int));
            var parameter = Expression.Parameter(typeof(T), "entity");
            var equals = Expression.Equal(Expression.Property(parameter, codeProperty), Expression.Constant(code));
            var navigations = typeof(T).GetProperties().Where(p => p.GetGetMethod().IsVirtual && p.PropertyType != typeof(string))
                .Select(p => { var e = Expression.Parameter(typeof(T), "e"); return Expression.Lambda<Func<T, object>>(Expression.Property(e, p), e); });
            return _repo.GetAll(Expression.Lambda<Func<T, bool>>(equals, parameter), navigations.ToArray()).FirstOrDefault();
        }
    }
}
