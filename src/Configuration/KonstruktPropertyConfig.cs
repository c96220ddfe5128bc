using System;
using Konstrukt.Helpers;
using System.Linq.Expressions;
using System.Reflection;
using Konstrukt.Extensions;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration of a Konstrukt content type property
    /// </summary>
    public class KonstruktPropertyConfig
    {
        /// <summary>
        /// Gets the <see cref="PropertyInfo"/> of the property
        /// </summary>
        public PropertyInfo PropertyInfo { get; internal set; }
        /// <summary>
        /// Gets the <see cref="LambdaExpression"/> of the property
        /// </summary>
        public LambdaExpression PropertyExpression { get; internal set; }
        /// <summary>
        /// Gets the property getter
        /// </summary>
        public Func<object, object> PropertyGetter { get; internal set; }
        /// <summary>
        /// Gets the property setter
        /// </summary>
        public Action<object, object> PropertySetter { get; internal set; }
        /// <summary>
        /// Gets the name of the property
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the <see cref="Type"/> of the property
        /// </summary>
        public Type Type => PropertyInfo.PropertyType;
        internal KonstruktPropertyConfig(LambdaExpression propertyExp)
        {
            this.PropertyExpression = propertyExp;
            // PropertyInfo is always taken from the expression, even when no getter and setter can
            // be derived.
            this.PropertyInfo = propertyExp.GetPropertyInfo();

            var getterAndSetter = PropertyHelper.GetPropertyGetterAndSetterFromExpression(propertyExp);
            // When a getter and setter are derived, their property name is used, and it may differ
            // from PropertyInfo.Name. Without them, the getter and setter stay null and only the
            // name is set.
            if (getterAndSetter != null)
            {
                this.PropertyGetter = getterAndSetter.Getter;
                this.PropertySetter = getterAndSetter.Setter;
                this.Name = getterAndSetter.PropertyName;
                return;
            }

            this.Name = this.PropertyInfo.Name;
        }
        /// <summary>
        /// A null config converts to null rather than throwing.
        /// </summary>
        public static implicit operator PropertyInfo(KonstruktPropertyConfig propertyConfig) => propertyConfig?.PropertyInfo;
        public static implicit operator LambdaExpression(KonstruktPropertyConfig propertyConfig) => propertyConfig?.PropertyExpression;
        public static implicit operator KonstruktPropertyConfig(LambdaExpression propertyExpression)
        {
            // A null expression gives a null config. This lets optional properties such as the
            // foreign key be assigned straight from a possibly null lambda.
            if (propertyExpression == null)
                return null;
            return new KonstruktPropertyConfig(propertyExpression);
        }
    }
}
