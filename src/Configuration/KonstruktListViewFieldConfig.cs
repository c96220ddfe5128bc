using Konstrukt.Configuration.ListViews;
using System;
using System.Linq.Expressions;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration of a collection list view field
    /// </summary>
    public class KonstruktListViewFieldConfig
    {
        /// <summary>
        /// Gets the property the field is bound to
        /// </summary>
        public KonstruktPropertyConfig Property { get; internal set; }
        /// <summary>
        /// Gets the heading of the field
        /// </summary>
        public string Heading { get; internal set; }
        /// <summary>
        /// Gets the view of the field
        /// </summary>
        public string View { get; internal set; }
        /// <summary>
        /// Gets the format function of the field
        /// </summary>
        public Func<object, object, object> Format { get; internal set; }
        /// <summary>
        /// Gets the width of the field
        /// </summary>
        /// <remarks>
        /// Must be defined as a CSS value, e.g. 500px, 45%, et...
        /// </remarks>
        public string Width { get; internal set; }
        /// <summary>
        /// Gets the expression used to determine whether the field is visible
        /// </summary>
        public Predicate<KonstruktListViewFieldVisibilityContext> VisibilityExpression { get; set; }
        /// <summary>
        /// The expression is converted through the implicit operator, so a null expression gives a
        /// null Property.
        /// </summary>
        internal KonstruktListViewFieldConfig(LambdaExpression propertyExpression)
        {
            this.Property = propertyExpression;
            // By default the field is always visible. This setter is public, unlike the others.
            this.VisibilityExpression = c => true;
        }
    }
}
