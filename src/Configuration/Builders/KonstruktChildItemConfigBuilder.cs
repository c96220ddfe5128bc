namespace Konstrukt.Configuration.Builders
{
    /// <summary>
    /// Class to build KonstruktChildItemConfig model.
    /// </summary>
    /// <seealso cref="Konstrukt.Configuration.Builders.KonstruktConfigBuilderBase{TBuilder,TConfig}" />
    public abstract class KonstruktChildItemConfigBuilder<TBuilder, TConfig> : KonstruktItemConfigBuilder<TBuilder, TConfig>, IKonstruktChildItemConfigBuilder
         where TBuilder : KonstruktItemConfigBuilder<TBuilder, TConfig>
         where TConfig : KonstruktChildItemConfig
     {
        /// <summary>
        /// Initializes a new instance of the <see cref="KonstruktChildItemConfigBuilder{TBuilder, TConfig}" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="config">The configuration.</param>
        protected KonstruktChildItemConfigBuilder(KonstruktConfigBuilderContext context, TConfig config) : base(context, config)
        {
            // The context is stored again here so child builders can reach it when creating nested
            // builders.
            _context = context;
        }


        /// <summary>
        /// Set the child's ordinal value, which determines its position amongst siblings
        /// </summary>
        /// <param name="ordinal"></param>
        /// <returns></returns>
        public virtual TBuilder SetOrdinal(int ordinal)
        {
            // Sets only this child's own position; siblings are not renumbered, so two children
            // can end up with the same ordinal if it is set by hand.
            _config.Ordinal = ordinal;
            return Builder;
        }

        /// <summary>
        /// Sets the parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        internal virtual TBuilder SetParent(KonstruktParentItemConfig parent)
        {
            // Internal so only container builders attach a parent, which they do at the point a
            // child is added.
            _config.Parent = parent;
            return Builder;
        }

        /// <summary>
        /// Explicit implementation lets a container build its children through the common interface
        /// without knowing each child's generic builder type.
        /// </summary>
        KonstruktChildItemConfig IKonstruktChildItemConfigBuilder.Build()
        {
            return Build();
        }
    }
}
