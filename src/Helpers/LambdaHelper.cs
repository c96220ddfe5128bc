/*
 * Builds LINQ lambda expressions over one shared parameter, either by joining two predicates with
 * a short-circuit OR or AND, or by testing that a configured property equals its type's default
 * value.
 */
using System.Linq.Expressions;
using Konstrukt.Configuration;
using Umbraco.Extensions;

namespace Konstrukt.Helpers
{
    internal static class LambdaHelper
    {
        /// <summary>
        /// The combined lambda reuses both bodies as they are, so both source lambdas must already
        /// be built on typeParam itself; a body built on a different parameter object would leave
        /// that parameter unbound.
        /// </summary>
        public static LambdaExpression CombineOrElse(this ParameterExpression typeParam, LambdaExpression expression1, LambdaExpression expression2)
        {
            return Expression.Lambda(
                Expression.OrElse(expression1.Body, expression2.Body),
                typeParam
            );
        }
        public static LambdaExpression CombineAndAlso(this ParameterExpression typeParam, LambdaExpression expression1, LambdaExpression expression2)
        {
            return Expression.Lambda(
                Expression.AndAlso(expression1.Body, expression2.Body),
                typeParam
            );
        }

        public static LambdaExpression CreateNotDeletedExpression(ParameterExpression typeParam, KonstruktPropertyConfig deletedPropertyConfig)
        {
            // The type's default value is the not-deleted marker: for a bool property it is false,
            // giving a lambda of the form x => x.Prop == false.
            var falseConstant = Expression.Constant(deletedPropertyConfig.Type.GetDefaultValue(), deletedPropertyConfig.Type);

            return Expression.Lambda(
                Expression.Equal(
                    Expression.Property(typeParam, deletedPropertyConfig),
                    falseConstant),
                typeParam);
        }
    }
}
