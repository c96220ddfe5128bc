/*
 * Helpers for lambda expressions: one extracts the property a lambda selects, the other supplies a
 * parameter expression of the entity type.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Konstrukt.Extensions
{
    internal static class LambdaExpressionExtensions
    {
        public static PropertyInfo GetPropertyInfo(this LambdaExpression propertyLambda)
        {
            var member = propertyLambda.Body as MemberExpression;
            if (member == null)
            {
                // Handles x => (object)x.Age, where a conversion wraps the member access, by
                // unwrapping its operand.
                var unaryExpression = propertyLambda.Body as UnaryExpression;
                if (unaryExpression != null)
                    member = unaryExpression.Operand as MemberExpression;
            }

            if (member == null)
                throw new ArgumentException($"Expression '{propertyLambda}' refers to a method, not a property.");

            if (!(member.Member is PropertyInfo propInfo))
                throw new ArgumentException($"Expression '{propertyLambda}' refers to a field, not a property.");

            return propInfo;
        }

        public static ParameterExpression GetTypeParam(this LambdaExpression exp, Type entityType)
        {
            // Reusing the lambda's own parameter lets new expressions combine with its body; with
            // no lambda or no parameters, a new parameter of entityType is made.
            return exp == null || exp.Parameters.Count == 0
                ? Expression.Parameter(entityType)
                : exp.Parameters.First();
        }

    }
}
