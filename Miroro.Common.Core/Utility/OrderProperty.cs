using System;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Reflection;

namespace Miroro.Common.Core.Utility
{
    /// <summary>
    /// Order IQueryable list by a property using an expression
    /// </summary>
    /// <remarks>Create orderer map after the default orderer is added to order clients by using this property</remarks>
    public class OrderProperty
    {
        /// <summary>
        /// Property of order
        /// </summary>
        public string OrderPropertyText { get; private set; }

        /// <summary>
        /// Expression to be used to apply order to IQueryable list
        /// </summary>
        public LambdaExpression OrderPropertyExpression { get; private set; }

        /// <summary>
        /// Property used to determine sort order
        /// </summary>
        public bool IsAscending { get; set; }

        /// <summary>
        /// Base constructor for order property, applies no order to IQueryable list.
        /// </summary>
        public OrderProperty() { }

        /// <summary>
        /// Constructor to set order on a IQueryable list
        /// </summary>
        /// <param name="type">Type of IQueryable list model</param>
        /// <param name="expressionText">Label of the Order Property that is used for sorting the list</param>
        /// <param name="isAscending">Sort in ascending order</param>
        public OrderProperty(Type type, string expressionText, bool isAscending)
        {
            SetOrder(type, expressionText, isAscending);
        }

        /// <summary>
        /// Constructor to set order on a IQueryable list
        /// </summary>
        /// <param name="expression">Expression type and IQueryable order element</param>
        /// <param name="isAscending">Sort in ascending order</param>
        public OrderProperty(LambdaExpression expression, bool isAscending)
        {
            SetOrder(expression, isAscending);
        }

        /// <summary>
        /// Constructor to generate a copy of the order setting
        /// </summary>
        /// <param name="orderProperty"></param>
        public OrderProperty(OrderProperty orderProperty)
        {
            // The text is rebuilt from the source expression rather than copied.
            SetOrder(orderProperty.OrderPropertyExpression, orderProperty.IsAscending);
        }

        /// <summary>
        /// Copies the object
        /// </summary>
        /// <returns></returns>
        public OrderProperty Copy()
        {
            var orderProperty = new OrderProperty();
            orderProperty.SetOrder(OrderPropertyExpression, IsAscending);
            return orderProperty;
        }
        
        /// <summary>
        /// Provides string representation of object
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();
            if (!String.IsNullOrEmpty(OrderPropertyText))
                builder.Append("Order: " + OrderPropertyText);
            // "Ascending" is always written, so the result is never empty. Example: "Order: Name,
            // Ascending: True".
            builder.Append((builder.Length > 0 ? ", " : String.Empty) + "Ascending: " + IsAscending.ToString());
            return builder.ToString();
        }

        /// <summary>
        /// Sets the order property from an expression text
        /// </summary>
        /// <param name="type">Type expression refers to</param>
        /// <param name="expressionText">Lamba expression text</param>
        /// <param name="isAscending">Sort in ascending order</param>
        public void SetOrder(Type type, string expressionText, bool isAscending)
        {
            // Null or empty text leaves the expression null, and Order then falls back to the
            // first orderer in the list.
            OrderPropertyText = expressionText;
            OrderPropertyExpression = MemberExpressionHelper.GetExpression(type, expressionText);
            IsAscending = isAscending;
        }

        /// <summary>
        /// Sets the order property from an expression text
        /// </summary>
        /// <param name="expression">Expression from which the order are derived</param>
        /// <param name="isAscending">Sort in ascending order</param>
        public void SetOrder(LambdaExpression expression, bool isAscending)
        {
            // A null expression gives empty text. A body that is not a plain member chain gives
            // partial or empty text.
            OrderPropertyText = MemberExpressionHelper.GetExpressionText(expression);
            OrderPropertyExpression = expression;
            IsAscending = isAscending;
        }

        /// <summary>
        /// Gets an ordered IQueryable list
        /// </summary>
        /// <param name="models">IQueryable list of models</param>
        /// <param name="orderers">Secondary order list to sort on</param>
        /// <returns>IQueryable list of ordered models</returns>
        public IQueryable<T> Order<T>(IQueryable<T> models, OrdererList<T> orderers)
        {
            // Set the order, if a valid expression is provided
            if (OrderPropertyExpression != null)
            {
                // The expression body must be a property access, otherwise the casts throw. The
                // property type becomes the second type argument of Orderer<T, TProperty>.
                var orderPropertyPropertyType = ((PropertyInfo)((MemberExpression)OrderPropertyExpression.Body).Member).PropertyType;
                var ordererConstructor = typeof(Orderer<,>).MakeGenericType(typeof(T), orderPropertyPropertyType).GetConstructors().First();
                // Overwrites Primary on the caller's list, and the change stays after this call
                // returns.
                orderers.Primary = (IOrderer<T>)ordererConstructor.Invoke(new object[] { OrderPropertyExpression, IsAscending });
            }
            // Otherwise set the first orderer in the list as the primary order
            else if (orderers.Count > 0)
            {
                // Adopts the first orderer's column and direction, so OrderPropertyText afterwards
                // shows the order actually applied. Primary stays as it was.
                var firstOrderer = orderers[0];
                SetOrder(firstOrderer.Column, firstOrderer.IsAscending);
            }
            return orderers.Order(models);
        }
    }
}
