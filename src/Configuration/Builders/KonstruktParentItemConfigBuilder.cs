using Konstrukt.Collections;

namespace Konstrukt.Configuration.Builders
{
    /// <summary>
    /// Base of the builders of items that hold child items.
    /// </summary>
    public abstract class KonstruktParentItemConfigBuilder<TBuilder, TConfig> : KonstruktChildItemConfigBuilder<TBuilder, TConfig>
        where TBuilder : KonstruktParentItemConfigBuilder<TBuilder, TConfig>
        where TConfig : KonstruktParentItemConfig
    {
        /// <summary>
        /// The child builders, keyed by alias so two children with the same alias are refused.
        /// </summary>
        protected KonstruktDictionary<string, IKonstruktChildItemConfigBuilder> _childrenBuilders;

        protected KonstruktParentItemConfigBuilder(KonstruktConfigBuilderContext context, TConfig config)
            : base(context, config)
        {
            _childrenBuilders = new KonstruktDictionary<string, IKonstruktChildItemConfigBuilder>();
        }

        /// <summary>
        /// Builds every child into Children, and into Items every item below this one by alias:
        /// each child and, for a child that is itself a parent, its own items. A tree is its own
        /// root, so its items stay in the tree.
        /// </summary>
        public override TConfig Build()
        {
            foreach (var child in _childrenBuilders.Values.Select(x => x.Build()))
            {
                _config.Children.Add(child.Alias, child);
                _config.Items.Add(child.Alias, child);
                if (child is KonstruktParentItemConfig parent && child is not KonstruktTreeConfig)
                {
                    foreach (var item in parent.Items)
                        _config.Items.Add(item.Key, item.Value);
                }
            }

            return base.Build();
        }
    }
}
