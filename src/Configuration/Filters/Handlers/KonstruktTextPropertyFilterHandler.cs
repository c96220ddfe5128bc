/*
 * Text filter that does a case-insensitive contains match of the first submitted value against the
 * property's string value.
 */
using System;
using System.Linq.Expressions;
using Konstrukt.Configuration.Filters;

namespace Konstrukt.Configuration.Filters.Handlers
{
    internal class KonstruktTextPropertyFilterHandler : KonstruktPropertyFilterHandler
    {
        public KonstruktTextPropertyFilterHandler(KonstruktPropertyFilterConfig config, IServiceProvider services) : base(config, services) { }

        public override LambdaExpression GenerateFilterExpression(ParameterExpression parameter, object[] values)
        {
            if (values == null || values.Length == 0)
            {
                return null;
            }

            // Only values[0] is used; both the search text and the property are uppercased, so
            // "abc" matches "xABCy".
            var searchConstant = Expression.Constant(values[0]?.ToString().ToUpper(), typeof(string));
            var propExpression = Expression.Property(parameter, Config.Property.PropertyInfo);
            // The null test comes first in AndAlso, which short-circuits, so ToUpper is never
            // called on a null property value.
            var notNullExpression = Expression.NotEqual(propExpression, Expression.Constant(null));
            var containsExpression = Expression.Call(
                Expression.Call(propExpression, "ToUpper", null), "Contains",
                null,
                searchConstant);

            return Expression.Lambda(Expression.AndAlso(notNullExpression, containsExpression), parameter);
        }

        public override string GetView()
        {
            return string.Format(ViewTemplate, "text");
        }
    }
}
