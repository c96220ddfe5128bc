/*
 * Shared logic for range filters: the first value is an inclusive lower bound and the second an
 * inclusive upper bound, each converted to the property's type. Whichever bounds survive are ANDed
 * into one lambda over the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Konstrukt.Collections;
using Konstrukt.Configuration.Filters;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Serialization;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Filters.Handlers
{
    internal abstract class KonstruktRangePropertyFilterHandlerBase : KonstruktPropertyFilterHandler
    {
        public KonstruktRangePropertyFilterHandlerBase(KonstruktPropertyFilterConfig config, IServiceProvider services) : base(config, services) { }

        public override LambdaExpression GenerateFilterExpression(ParameterExpression parameter, object[] values)
        {
            if (values == null || values.Length == 0)
            {
                return null;
            }

            var expressions = new List<LambdaExpression>();
            // A null, blank or unconvertible start is skipped rather than failing, which leaves
            // only the end bound if one is given.
            if (values.Length > 0 && values[0] != null && !values[0].ToString().IsNullOrWhiteSpace())
            {
                var startAttempt = values[0].TryConvertTo(Config.Property.Type);
                if (startAttempt.Success)
                {
                    // Typing the constant as the property type keeps both sides of the comparison
                    // the same type.
                    var startConstant = Expression.Constant(startAttempt.Result, Config.Property.Type);
                    var startCompareExpression = Expression.Lambda(Expression.GreaterThanOrEqual(
                        Expression.Property(parameter, Config.Property.PropertyInfo), 
                        startConstant)
                    , parameter);
                    expressions.Add(startCompareExpression);
                }
            }
            // Any values past the second are ignored.
            if (values.Length > 1 && values[1] != null && !values[1].ToString().IsNullOrWhiteSpace())
            {
                var endAttempt = values[1].TryConvertTo(Config.Property.Type);
                if (endAttempt.Success)
                {
                    var endConstant = Expression.Constant(endAttempt.Result, Config.Property.Type);
                    var endCompareExpression = Expression.Lambda(Expression.LessThanOrEqual(
                        Expression.Property(parameter, Config.Property.PropertyInfo),
                        endConstant)
                    , parameter);
                    expressions.Add(endCompareExpression);
                }
            }

            // If no bound is usable the result is null; a single bound is returned as its own
            // lambda without combining.
            if (expressions.Count == 0)
            {
                return null;
            }
            else if (expressions.Count == 1)
            {
                return expressions[0];
            }

            LambdaExpression outerExpression = null;
            foreach (var expression in expressions)
            {
                // Example: values ["10", "20"] on an int property give property >= 10 AndAlso
                // property <= 20, and both bodies use the same parameter that the combined lambda
                // declares.
                outerExpression = outerExpression != null ? Expression.Lambda(Expression.AndAlso(outerExpression.Body, expression.Body), parameter) : expression;
            }

            return outerExpression;
        }
    }
}
