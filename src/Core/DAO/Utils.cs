/*
 * Builds an expression-tree predicate that is true when a selected value equals any value in a
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;

namespace Core.DAO
{
    public static class Utils
    {
        public static Expression<Func<TElement, bool>> BuildContainsExpression<TElement, TValue>(Expression<Func<TElement, TValue>> valueSelector, IEnumerable<TValue> values)
        {
            if (null == valueSelector)
                throw new ArgumentNullException("valueSelector");

            if (null == values)
                throw new ArgumentNullException("values");

            // The selector's own parameter is reused so its body stays bound in the new lambda.
            ParameterExpression p = valueSelector.Parameters.Single();

            // p => valueSelector(p) == values[0] || valueSelector(p) == ...
            if (!values.Any())
            {
                ParameterExpression e = Expression.Parameter(typeof(TElement), "e");
                // An empty list yields a predicate that is always false.
                return Expression.Lambda<Func<TElement, bool>>(Expression.Constant(false, typeof(bool)), e);
            }

            var equals = values.Select(value => (Expression)Expression.Equal(valueSelector.Body, Expression.Constant(value, typeof(TValue))));
            // Expression.Or on bool is a non-short-circuit or; values {1, 2} give p => sel(p) == 1
            // | sel(p) == 2.
            var body = equals.Aggregate<Expression>(Expression.Or);

            return Expression.Lambda<Func<TElement, bool>>(body, p);
        } 
    }
}
