using System;
using System.Collections.Generic;
using Umbraco.Cms.Core.Composing;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// A collection of <see cref="IKonstruktConfigurator">Konstrukt configurators</see>
    /// </summary>
    public class KonstruktConfiguratorCollection : BuilderCollectionBase<IKonstruktConfigurator>
    {
        /// <summary>
        /// Creates a new <see cref="KonstruktConfiguratorCollection"/>
        /// </summary>
        /// <param name="items">The factory for the configurators</param>
        public KonstruktConfiguratorCollection(Func<IEnumerable<IKonstruktConfigurator>> items) : base(items)
        {
        }
    }

    /// <summary>
    /// A collection builder for building a <see cref="KonstruktConfiguratorCollection">collection</see> of <see cref="IKonstruktConfigurator">configurators</see>
    /// </summary>
    public class KonstruktConfiguratorCollectionBuilder : LazyCollectionBuilderBase<KonstruktConfiguratorCollectionBuilder, KonstruktConfiguratorCollection, IKonstruktConfigurator>
    {
        /// <summary>
        /// Gets this
        /// </summary>
        protected override KonstruktConfiguratorCollectionBuilder This => this;
    }
}
