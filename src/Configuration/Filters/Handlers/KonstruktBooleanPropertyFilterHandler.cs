/*
 * Filter handler for boolean properties: it names the boolean filter view and turns the first
 * submitted value into a lambda that compares the property, as an int, with 1 or 0.
 */
using System;
using System.Linq.Expressions;
using System.Text;
using Konstrukt.Collections;
using Konstrukt.Configuration.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Serialization;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Filters.Handlers
{
    internal class KonstruktBooleanPropertyFilterHandler : KonstruktPropertyFilterHandler
    {
        public KonstruktBooleanPropertyFilterHandler(KonstruktPropertyFilterConfig config, IServiceProvider services) : base(config, services)
        {
        }

        public override string GetView()
        {
            return string.Format(ViewTemplate, "boolean");
        }

        public override LambdaExpression GenerateFilterExpression(ParameterExpression parameter, object[] values)
        {
            // A missing, null or unparseable first value yields null instead of an expression;
            // bool.TryParse accepts "true" or "false" in any letter case.
            if (values == null || values.Length == 0 || values[0] == null || !bool.TryParse(values[0].ToString(), out var val))
            {
                return null;
            }

            // Example: "True" parses to true, giving constant 1, so the lambda tests the property
            // converted to int with Equals(1).
            var constant = Expression.Constant((val ? 1 : 0), typeof(int));

            var expression = Expression.Lambda(
                Expression.Call(
                    Expression.Convert(Expression.Property(parameter, Config.Property.PropertyInfo), typeof(int)), "Equals",
                null,
            constant 
                )
            , parameter);
            return expression;
        }
    }
}
