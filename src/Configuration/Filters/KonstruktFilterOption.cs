/*
 * A filter choice made of a key, its label and a lambda that decides whether a property value
 * matches it; the generic form can build that lambda from the key.
 */
using System;
using System.Linq.Expressions;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Filters
{
    public class KonstruktFilterOption
    {
        public object Key { get; protected set; }
        public string Label { get; protected set; }
        public LambdaExpression CompareExpression { get; protected set; }

        public KonstruktFilterOption(object key, string label, LambdaExpression compareExpression)
        {
            Key = key;
            Label = label;
            CompareExpression = compareExpression;
        }
    }

    public class KonstruktFilterOption<TValueType> : KonstruktFilterOption
    {
        public KonstruktFilterOption(object key, string label) : this(key, label, (Expression<Func<TValueType,bool>>)null)
        {
            // The key is converted to TValueType when possible and otherwise kept as is; for
            // example, key "5" for int becomes 5, giving val => val.Equals(5).
            var keyAsValueType = key.TryConvertTo(typeof(TValueType)).ResultOr(key);
            Expression<Func<TValueType, bool>> expression = val => val.Equals(keyAsValueType);
            CompareExpression = expression;
        }
        public KonstruktFilterOption(object key, string label, Expression<Func<TValueType, bool>> compareExpression) : base(key, label, compareExpression) { }
    }
}
