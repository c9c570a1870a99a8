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
    }
}
