/*
 * Combines two boolean predicates over the same type into one that holds only when both do, by
 * invoking each on a shared new parameter inside an AndAlso.
 */
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    public static class ExpressionExtensions
    {
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            var param = Expression.Parameter(typeof(T));
            return Expression.Lambda<Func<T, bool>>(
                Expression.AndAlso(
                    Expression.Invoke(expr1, param),
                    Expression.Invoke(expr2, param)
                ),
                param
            );
        }
    }
}
