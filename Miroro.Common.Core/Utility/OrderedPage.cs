using System;
using System.Linq;
using System.Text;
using System.Linq.Expressions;

namespace Miroro.Common.Core.Utility
{
    /// <summary>
    /// Used set the order sort of a collection query and it's page via database paging
    /// </summary>
    /// <remarks>Create orderer map after the entities are retrieved, including all the entities of a collection by using this property</remarks>
    public class OrderedPage : OrderedOffset
    {
        /// <summary>
        /// Page number represents the first page and may not need to be reference by the service
        /// </summary>
        /// <remarks>Primarily used by the client</remarks>
        public int Page { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public OrderedPage()
        {
            // Only this constructor starts at page 1. The others leave 0 or take the value given,
            // and Calculate lifts anything below 1 to 1.
            Page = 1;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="orderProperty">Defines order by using the property</param>
        public OrderedPage(OrderProperty orderProperty)
            : base(orderProperty) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of model</param>
        /// <param name="expressionText">Expression text that references a model's property</param>
        /// <param name="isAscending">Order using ascending</param>
        /// <remarks>Offset is set to the beginning of the collection</remarks>
        public OrderedPage(Type type, string expressionText, bool isAscending)
            : base(type, expressionText, isAscending) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="orderPage">Defines the order by using the property</param>
        public OrderedPage(OrderedPage orderPage)
            : this(orderPage, orderPage.Page) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="orderProperty">Defines order by using the property</param>
        /// <param name="page">Page beginning at 1 to last</param>
        public OrderedPage(OrderProperty orderProperty, int page)
            : this(orderProperty)
        {
            // The offset is not carried over, because Calculate always derives it from Page.
            Page = page;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of model</param>
        /// <param name="expressionText">Expression text that references a model's property</param>
        /// <param name="isAscending">Order using ascending</param>
        /// <param name="page">Page beginning at 1 to last</param>
        public OrderedPage(Type type, string expressionText, bool isAscending, int page)
            : base(type, expressionText, isAscending)
        {
            Page = page;
        }

        /// <summary>
        /// Copies the object
        /// </summary>
        /// <returns></returns>
        public new OrderedPage Copy()
        {
            // Hides the base Copy just as OrderedOffset.Copy does, and also copies Page.
            var order = new OrderedPage();
            order.SetOrder(OrderPropertyExpression, IsAscending);
            order.Offset = Offset;
            order.ItemCount = ItemCount;
            order.PageCount = PageCount;
            order.PageItemCount = PageItemCount;
            order.Page = Page;
            return order;
        }

        /// <summary>
        /// Provides string representation of object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var builder = new StringBuilder(base.ToString());
            builder.Append((builder.Length > 0 ? ", " : String.Empty) + "Page: " + Page);
            return builder.ToString();
        }

        /// <summary>
        /// Calculates the offset if the property is page
        /// </summary>
        protected override void Calculate(int pageSize)
        {
            // The base clamp of Offset is overwritten below, so any incoming Offset is ignored and
            // only Page decides the position.
            base.Calculate(pageSize);

            // Page being set will be used to calculate the offset for the query.skip method below.
            // This provides a nicer way for a client to retrieve items without having to calculate the item offset
            if (this.Page <= 0)
                this.Page = 1;
            else if (this.Page > this.PageCount && this.PageCount > 0)
                this.Page = this.PageCount.Value;
            // Page is first clamped to 1..PageCount. Example: 25 items, pageSize 10 and Page 5
            // give Page 3 and Offset 20. With no items PageCount is 0, so Page stays as given and
            // GetPage returns an empty page.
            this.Offset = (this.Page - 1) * pageSize;
        }
    }
}
