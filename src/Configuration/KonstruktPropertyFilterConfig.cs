using Konstrukt.Collections;
using Konstrukt.Configuration.Builders;
using Konstrukt.Configuration.Builders.FilterOptions;
using Konstrukt.Configuration.Filters;
using Konstrukt.Models;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents configuration for a property filter
    /// </summary>
    public class KonstruktPropertyFilterConfig
    {
        /// <summary>
        /// The property of the filter
        /// </summary>
        public KonstruktPropertyConfig Property { get; internal set; }
        /// <summary>
        /// The label of the filter
        /// </summary>
        public string Label { get; internal set; }
        /// <summary>
        /// The description of the filter
        /// </summary>
        public string Description { get; internal set; }
        /// <summary>
        /// The options of the filter
        /// </summary>
        public KonstruktCollection<KonstruktFilterOption> Options { get; internal set; }
        /// <summary>
        /// Gets the options builder of the filter
        /// </summary>
        public TypeOrInstance<IKonstruktFilterOptionsBuilder> OptionsBuilder { get; internal set; }
        /// <summary>
        /// Gets the mode of the filter
        /// </summary>
        public KonstruktFilterMode Mode { get; internal set; }
        internal KonstruktPropertyFilterConfig(System.Linq.Expressions.LambdaExpression propertyExpression)
        {
            // The lambda is converted through the implicit operator.
            Property = propertyExpression;
            Options = new KonstruktCollection<KonstruktFilterOption>();
            // The default options builder is given this filter so it can read Options from it.
            OptionsBuilder = new TypeOrInstance<IKonstruktFilterOptionsBuilder>(new DefaultKonstruktFilterOptionsBuilder(this));
            // Filters default to allowing a single choice.
            Mode = KonstruktFilterMode.SingleChoice;
        }
    }
}
