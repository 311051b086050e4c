using System;
using System.Linq;
using System.Text;
using System.Linq.Expressions;    

namespace Miroro.Common.Core.Utility
{
    /// <summary>
    /// Used set the order sort of a collection query and it's offset via database
    /// </summary>
    /// <remarks>Create orderer map after the default orderer is added to order the collection by using this property</remarks>
    public class OrderedOffset : OrderProperty
    {
        /// <summary>
        /// Value beginning from 0 representing the first index item to show in the client listing
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// Value describes the number of existing item in the list
        /// </summary>
        /// <remarks>Value is calculated by applying the applied order/search to do a query returning the count of items in the list</remarks>
        public int? ItemCount { get; set; }

        /// <summary>
        /// Value describes the number of pages in the list presented to the client
        /// </summary>
        /// <remarks>Value is calulated based on the ItemCount and PageItemCount</remarks>
        public int? PageCount { get; set; }

        /// <summary>
        /// Value describes the actual number of items defined by the page size (or less in the case of the last item, representing the number of item in the rpesented to the client
        /// </summary>
        /// <remarks>Value is calculated as Item size - Offset</remarks>
        public int? PageItemCount { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public OrderedOffset() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="orderProperty">Defines order by using the property</param>
        public OrderedOffset(OrderProperty orderProperty)
            : base(orderProperty) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of model</param>
        /// <param name="expressionText">Expression text that references a model's property</param>
        /// <param name="isAscending">Order using ascending</param>
        /// <remarks>Offset is set to the beginning of the collection</remarks>
        public OrderedOffset(Type type, string expressionText, bool isAscending)
            : base(type, expressionText, isAscending) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="orderOffset">Defines the order by using the property</param>
        public OrderedOffset(OrderedOffset orderOffset)
            : this(orderOffset, orderOffset.Offset) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="orderProperty">Defines order by using the property</param>
        /// <param name="offset">Index position of the first item of the collection</param>
        public OrderedOffset(OrderProperty orderProperty, int offset)
            : base(orderProperty)
        {
            Offset = offset;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of model</param>
        /// <param name="expressionText">Expression text that references a model's property</param>
        /// <param name="isAscending">Order using ascending</param>
        /// <param name="offset">Index position of the first item of the collection</param>
        public OrderedOffset(Type type, string expressionText, bool isAscending, int offset)
            : base(type, expressionText, isAscending)
        {
            Offset = offset;
        }

        /// <summary>
        /// Copies the object
        /// </summary>
        /// <returns></returns>
        public new OrderedOffset Copy()
        {
            var order = new OrderedOffset();
            order.SetOrder(OrderPropertyExpression, IsAscending);
            order.Offset = Offset;
            order.ItemCount = ItemCount;
            order.PageCount = PageCount;
            order.PageItemCount = PageItemCount;
            return order;
        }

        /// <summary>
        /// Provides string representation of object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var builder = new StringBuilder(base.ToString());

            // The base text is never empty, so the separator is always written.
            builder.Append((builder.Length > 0 ? ", " : String.Empty) + "Offset: " + Offset);

            if (ItemCount.HasValue)
                builder.Append(", Item Count: " + ItemCount);

            if(PageCount.HasValue)
                builder.Append(", Page Count: " + PageCount);

            if(PageItemCount.HasValue)
                builder.Append(", Page Item Count: " + PageItemCount);

            return builder.ToString();
        }

        /// <summary>
        /// Gets an IQueryable collection of page size and having been exected.
        /// </summary>
        /// <typeparam name="T">Type of model being queried</typeparam>
        /// <param name="models">The queryable list of entities</param>
        /// <param name="orderers">Order to apply to queryable</param>
        /// <param name="pageSize">Number of entities maximum to return</param>
        /// <returns>IQueryable list of entities</returns>
        public virtual IQueryable<T> GetPage<T>(IQueryable<T> models, OrdererList<T> orderers, int pageSize)
        {
            // Count the number of items in the entire list
            this.ItemCount = models.Count();
            // ItemCount comes from a separate count query over the unpaged input. pageSize must be
            // positive, because 0 makes the decimal division throw DivideByZeroException. Example:
            // 25 items at 10 per page gives 3 pages, and no items gives 0.
            this.PageCount = Convert.ToInt32(Math.Ceiling((decimal)this.ItemCount / pageSize));

            // Calculate the offset and page item count
            this.Calculate(pageSize);
            // Calculate runs first, so the offset has already been clamped to 0..ItemCount, or
            // derived from Page in OrderedPage. Example: 25 items, offset 20 and pageSize 10 give
            // PageItemCount 5.
            if (this.Offset < this.ItemCount)
            {
                var remainingPageItemCount = this.ItemCount.Value - this.Offset;
                this.PageItemCount = remainingPageItemCount < pageSize ? remainingPageItemCount : pageSize;
            }
            else
            {
                this.PageItemCount = 0;
                // An offset at or past the end returns an empty page, and the ordered query is
                // never built.
                return Enumerable.Empty<T>().AsQueryable();
            }

            // Get the results of the query while skipping the specified offset
            models = this.Order<T>(models, orderers);
            // Ordering must come before Skip and Take so page boundaries stay stable between
            // requests. Some LINQ providers reject Skip on unordered input.
            return models.Skip(this.Offset).Take(pageSize);
        }

        /// <summary>
        /// Calculates the offset if the property is page
        /// </summary>
        /// <param name="pageSize">Number of item to appear on a page</param>
        protected virtual void Calculate(int pageSize)
        {
            // Offset being set will be used in the take and skip functions
            if (this.Offset < 0)
                this.Offset = 0;
            else if (this.Offset > this.ItemCount)
                this.Offset = this.ItemCount.Value;
        }
    }
}
