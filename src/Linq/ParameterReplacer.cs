/*
 * Rewrites a lambda so that one parameter is swapped for another. The lambda's parameter list gets
 * the new parameter, and every use in the body becomes a target expression, which defaults to the
 * new parameter. The visitor is called through reflection so its generic lambda method can be
 * closed over the lambda's delegate type.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
namespace Konstrukt.Linq
{
    internal class ParameterReplacer
    {
        public static Expression Replace(Expression expression, ParameterExpression paramSource, ParameterExpression paramTarget)
        {
            return Replace(expression, paramSource, paramTarget, paramTarget);
        }

        public static Expression Replace(Expression expression, ParameterExpression paramSource, ParameterExpression paramTarget, Expression expTarget)
        {
            var visitor = new ParameterReplacerVisitor(paramSource, paramTarget, expTarget);

            // Reads the delegate type, such as Func<Foo, bool>, from the first generic argument of
            // the expression's runtime type, to close DoVisitAndConvert<T>. A non-lambda
            // expression fails at this step.
            Type type = expression.GetType().GetGenericArguments()[0];
            return (Expression)typeof(ParameterReplacerVisitor)
                .GetMethod("DoVisitAndConvert", BindingFlags.NonPublic | BindingFlags.Instance)
                .MakeGenericMethod(type)
                .Invoke(visitor, new object[] { expression });
        }

        private class ParameterReplacerVisitor : ExpressionVisitor
        {
            private ParameterExpression _paramSource;
            private ParameterExpression _paramTarget;
            private Expression _expTarget;

            public ParameterReplacerVisitor(ParameterExpression paramSource, ParameterExpression paramTarget, Expression expTarget)
            {
                _paramSource = paramSource;
                _paramTarget = paramTarget;
                _expTarget = expTarget;
            }

            internal Expression DoVisitAndConvert<T>(Expression<T> root)
            {
                return VisitLambda(root);
            }

            protected override Expression VisitLambda<T>(Expression<T> node)
            {
                // Leave all parameters alone except the one we want to replace.
                var parameters = node.Parameters.Select(x => x == _paramSource ? _paramTarget : x).ToList();

                // Expression.Lambda without a type argument infers the delegate type from the body
                // and parameters, so a target of a different type changes the result's delegate
                // type.
                return Expression.Lambda(Visit(node.Body), parameters);
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                if (node != _paramSource)
                    return base.VisitParameter(node);
                // expTarget can be any expression, for example a property access on the new
                // parameter, turning x => x.Name into y => y.Item.Name. This also applies inside
                // nested lambdas.
                return _expTarget;
            }
        }
    }
}
