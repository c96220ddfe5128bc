using Konstrukt.Configuration.Editors;
using Konstrukt.Mapping;
using Konstrukt.Models;
using System;
using System.Linq.Expressions;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration of a Konstrukt collection editor field
    /// </summary>
    public class KonstruktEditorFieldConfig
    {
        /// <summary>
        /// Gets the property the field is bound to
        /// </summary>
        public KonstruktPropertyConfig Property { get; internal set; }
        /// <summary>
        /// Gets the label, defaults to the Title Case version of the property name
        /// </summary>
        /// <remarks>
        /// This is typically rendered as the form field label
        /// </remarks>
        public string Label { get; internal set; }
        /// <summary>
        /// Gets the description of the field
        /// </summary>
        public string Description { get; internal set; }
        /// <summary>
        /// Determines if the field is required
        /// </summary>
        public bool IsRequired { get; internal set; }
        /// <summary>
        /// Gets the regular expression used to validate the field
        /// </summary>
        public string ValidationRegex { get; internal set; }
        /// <summary>
        /// Determines whether to hide the label on the form field
        /// </summary>
        public bool HideLabel { get; internal set; }
        /// <summary>
        /// Gets the reference for the data type used to render the editable field
        /// </summary>
        public DataTypeReference DataType { get; internal set; }
        /// <summary>
        /// Gets the value mapper for the field when editable
        /// </summary>
        public TypeOrInstance<KonstruktValueMapper> ValueMapper { get; internal set; }
        /// <summary>
        /// Gets the function that determines the fields default value
        /// </summary>
        public Func<object> DefaultValueFunc { get; internal set; }
        /// <summary>
        /// Gets the expression used to determine whether the value of the field is read-only
        /// </summary>
        public Predicate<KonstruktEditorFieldReadOnlyContext> ReadOnlyExpression { get; internal set; }
        /// <summary>
        /// Gets the reference for the data type used to render the read-only version of the field
        /// </summary>
        public DataTypeReference ReadOnlyDataType { get; internal set; }
        /// <summary>
        /// Gets the value mapper for the field when read-only
        /// </summary>
        public TypeOrInstance<KonstruktValueMapper> ReadOnlyValueMapper { get; internal set; }
        /// <summary>
        /// Gets the expression used to determine whether the field is visible
        /// </summary>
        public Predicate<KonstruktEditorFieldVisibilityContext> VisibilityExpression { get; internal set; }
        /// <summary>
        /// The lambda is turned into a KonstruktPropertyConfig through the implicit conversion, so
        /// a null expression gives a null Property. Only visibility gets an "always true" default.
        /// ReadOnlyExpression, DefaultValueFunc and both mappers stay null until a builder sets
        /// them.
        /// </summary>
        internal KonstruktEditorFieldConfig(LambdaExpression propertyExpression)
        {
            this.Property = propertyExpression;
            // By default the field is always visible.
            this.VisibilityExpression = (c) => true;
        }
    }
}
