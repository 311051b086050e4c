/*
 * Applies a list of orderers to a query in sequence, with an optional Primary orderer applied
 * before the list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Miroro.Common.Core.Utility
{
    public class OrdererList<T> : List<IOrderer<T>>
    {
        public IOrderer<T> Primary { get; set; }

        public IQueryable<T> Order(IQueryable<T> entities)
        {
            var hasPrimaryOrder = (Primary != null);
            if (hasPrimaryOrder)
                entities = Primary.Order(entities, true);

            for (int i = 0; i < Count; i++)
            {
                // Without a Primary, item 0 starts the ordering and the rest chain with ThenBy.
                // With a Primary, every item chains.
                entities = this[i].Order(entities, (!hasPrimaryOrder && i==0));
            }
            return entities;
        }
    }
}
