using System;
using System.Linq;
using System.Linq.Expressions;

namespace Miroro.Common.Core.Utility
{
    /// <summary>
    /// Holds one sort key. Several orderers are chained by calling Order with isFirstOrderer true
    /// only for the first.
    /// </summary>
    public class Orderer<TClass, TProperty> : IOrderer<TClass>
    {
        private readonly Expression<Func<TClass, TProperty>> _column;

        public LambdaExpression Column { get { return _column; } }

        public bool IsAscending { get; private set; }

        public Orderer(Expression<Func<TClass, TProperty>> column, bool isAscending = true)
        {
            _column = column;
            IsAscending = isAscending;
        }
        
        /// <summary>
        /// Gets an ordered copy of the set of models
        /// </summary>
        /// <param name="modelEntities">Models to order</param>
        /// <returns>Ordered copy of the models</returns>
        public IOrderedQueryable<TClass> Order(IQueryable<TClass> modelEntities, bool isFirstOrderer)
        {
            // If sorting in ascending order, sort by OrderByPropertyExpression...
            if (IsAscending)
            {
                // Later orderers expect the output of an earlier Order call and add a secondary
                // key with ThenBy. Passing true again would replace the earlier ordering.
                if (isFirstOrderer)
                    return modelEntities.OrderBy(_column);
                else
                    return ((IOrderedQueryable<TClass>)modelEntities).ThenBy(_column);
            }
            // else sort by OrderByPropertyExpression in decending order...
            else
            {
                if (isFirstOrderer)
                    return modelEntities.OrderByDescending(_column);
                else
                    return ((IOrderedQueryable<TClass>)modelEntities).ThenByDescending(_column);
            }
        }

    }
}
