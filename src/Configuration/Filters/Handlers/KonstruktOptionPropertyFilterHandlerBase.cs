/*
 * Shared logic for the select and checkbox filters, whose subclasses only pick the view.
 * GetOptions supplies the choices and falls back to one option per enum value.
 * GenerateFilterExpression turns the chosen keys into one lambda over the entity by reusing each
 * matching option's compare expression against the filtered property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Konstrukt.Collections;
using Konstrukt.Configuration.Filters;
using Konstrukt.Linq;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Serialization;

namespace Konstrukt.Configuration.Filters.Handlers
{
    internal abstract class KonstruktOptionPropertyFilterHandlerBase : KonstruktPropertyFilterHandler
    {
        public KonstruktOptionPropertyFilterHandlerBase(KonstruktPropertyFilterConfig config, IServiceProvider services) : base(config, services) { }

        public override IReadOnlyCollection<KonstruktFilterOption> GetOptions()
        {
            var options = base.GetOptions();
            // The enum fallback runs only when the options builder returned no options, so
            // configured options always take precedence.
            if (options.Count == 0 && Config.Property.Type.IsEnum)
            {
                var enumOptions = new List<KonstruktFilterOption>();
                foreach (var val in Enum.GetValues(Config.Property.Type))
                {
                    // The label is the member's DescriptionAttribute text if present, else the
                    // member name.
                    var descAttribute = Config.Property.Type.GetMember(val.ToString())[0].GetCustomAttribute<DescriptionAttribute>(false);
                    var description = descAttribute?.Description ?? val.ToString();

                    // The key is the value as an int; the compare lambda converts the enum
                    // argument to int and calls Equals on that key.
                    var optionConstant = Expression.Constant((int)val, typeof(int));
                    var parameter = Expression.Parameter(Config.Property.Type);
                    var expression = Expression.Lambda(
                        Expression.Call(
                            Expression.Convert(parameter, typeof(int)), "Equals",
                        null,
                        optionConstant
                        )
                    , parameter);

                    enumOptions.Add(new KonstruktFilterOption((int)val, description, expression));
                }
                return enumOptions;
            }

            return options;
        }

        /// <summary>
        /// Each value picks the option whose key has the same string form; values with no match,
        /// such as null, are skipped. If none match, the result is null.
        /// </summary>
        public override LambdaExpression GenerateFilterExpression(ParameterExpression parameter, object[] values)
        {
            if (values == null || values.Length == 0)
            {
                return null;
            }
            LambdaExpression outerExpression = null;
            foreach (var val in values)
            {
                var filter = GetOptions().FirstOrDefault(x => x.Key.ToString() == val?.ToString());
                if (filter != null)
                {
                    var propExpression = Expression.Property(parameter, Config.Property.PropertyInfo);
                    // Single throws unless the option's compare expression has exactly one
                    // parameter, which ParameterReplacer receives along with the entity parameter
                    // and the property access.
                    LambdaExpression innerExpression = (LambdaExpression)ParameterReplacer.Replace(filter.CompareExpression, filter.CompareExpression.Parameters.Single(), parameter, propExpression);
                    // Matches are joined with OrElse under the entity parameter, so an item passes
                    // if it meets any chosen option; for example, keys 1 and 3 give (option 1)
                    // OrElse (option 3).
                    outerExpression = outerExpression != null ? Expression.Lambda(Expression.OrElse(outerExpression.Body, innerExpression.Body), parameter) : innerExpression;
                }
            }
            return outerExpression;
        }
    }
}
