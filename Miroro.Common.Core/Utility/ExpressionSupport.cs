using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Miroro.Common.Core.Utility
{
    /// <summary>
    /// Converts between dotted member paths such as "Customer.Name" and lambdas such as m =&gt;
    /// m.Customer.Name.
    /// </summary>
    public static class MemberExpressionHelper
    {
        // Method signature
        private const string methodSignature = "System.Linq.Expressions.Expression`1[TDelegate] Lambda[TDelegate](System.Linq.Expressions.Expression, System.Linq.Expressions.ParameterExpression[])";

        /// <summary>
        /// Generates an expression given its text
        /// </summary>
        /// <param name="type">Type that describes the expression</param>
        /// <param name="expressionText">Expression text</param>
        /// <returns>Expression</returns>
        public static LambdaExpression GetExpression(Type type, string expressionText)
        {
            // Null or empty text yields null.
            if (!string.IsNullOrEmpty(expressionText))
            {
                // Create a parameter using the given type
                ParameterExpression parameterExpression = Expression.Parameter(type, "m");

                // Walk the member chain of the expression text starting from the parameter
                Expression expression = parameterExpression;
                // Each segment is resolved on the type of the member before it. An unknown name
                // makes PropertyOrField throw ArgumentException.
                foreach (var expressionProperty in expressionText.Split('.'))
                    expression = Expression.PropertyOrField(expression, expressionProperty);

                // The last segment must be a property; a field here ends in InvalidCastException.
                Type formatPropertyType = ((PropertyInfo)((MemberExpression)expression).Member).PropertyType;
                // Finds the generic Expression.Lambda<TDelegate>(Expression, params
                // ParameterExpression[]) overload by its ToString text. Single throws if no
                // method, or more than one, matches.
                var expressionMethodGeneric = typeof(Expression).GetMethods().Single(mi => mi.ToString() == methodSignature);
                // The lambda is typed Func<type, propertyType> so callers can build strongly typed
                // orderers from it.
                Type genericExpressionType = typeof(Func<,>).MakeGenericType(type, formatPropertyType);
                MethodInfo expressionMethod = expressionMethodGeneric.MakeGenericMethod(genericExpressionType);
                return (LambdaExpression)expressionMethod.Invoke(null, new object[] { expression, new ParameterExpression[] { parameterExpression } });
            }
            return null;
        }

        /// <summary>
        /// Generates an expression text from the expression
        /// </summary>
        /// <param name="expression">Expression to generate the text from</param>
        /// <returns>Generated text</returns>
        public static string GetExpressionText(LambdaExpression expression)
        {
            if (expression != null)
            {
                Stack<string> expressionBranch = new Stack<string>();
                Expression expressionCurrentNode = expression.Body;
                while (expressionCurrentNode != null)
                {
                    if (expressionCurrentNode.NodeType == ExpressionType.MemberAccess)
                    {
                        // Copy the current node as a member expression and push it to the branch
                        MemberExpression expressionCurrentNodeAsMember = (MemberExpression)expressionCurrentNode;
                        // The walk goes from leaf to root, and the stack yields names root first.
                        // Example: m.Customer.Name pushes ".Name", ".Customer" and then "", which
                        // aggregate to "Customer.Name".
                        expressionBranch.Push("." + expressionCurrentNodeAsMember.Member.Name);

                        // Set the current node as the childs expression
                        expressionCurrentNode = expressionCurrentNodeAsMember.Expression;
                    }
                    // Otherwise if the expression is the the root node, set its branch text and current node
                    else if (expressionCurrentNode.NodeType == ExpressionType.Parameter)
                    {
                        expressionBranch.Push(string.Empty);
                        expressionCurrentNode = null;
                    }
                    else
                    {
                        // Any other node, such as a conversion or a call, stops the walk. The
                        // names gathered up to that point are still returned, and the result may
                        // be empty.
                        break;
                    }
                }
                // Aggregate the order branch into a single term and return the result
                if (expressionBranch.Count > 0)
                {
                    return expressionBranch.Aggregate((left, right) => left + right).TrimStart('.');
                }
            }
            return string.Empty;
        }
    }
}
