/*
 * Describes one sort key for a queryable, made of a column expression and a direction, and applies
 * it to a query.
 */
using System.Linq;
using System.Linq.Expressions;


namespace Miroro.Common.Core.Utility {
    public interface IOrderer<T> {
        LambdaExpression Column { get; }
        bool IsAscending { get; }

        IOrderedQueryable<T> Order(IQueryable<T> entities, bool isFirstOrderer);
    }
}
