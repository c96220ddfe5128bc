using System;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents extensions on the <see cref="KonstruktConfig"/>
    /// </summary>
    internal static class KonstruktConfigExtensions
    {
        /// <summary>
        /// Resolves a collection source config by its type and alias: a section, a context app or a
        /// dashboard.
        /// </summary>
        public static IKonstruktCollectionSourceConfig GetContainerConfig(
            this KonstruktConfig config,
            Models.KonstruktCollectionSourceType collectionSourceType,
            string collectionSourceAlias)
        {
            switch (collectionSourceType)
            {
                case Models.KonstruktCollectionSourceType.Section:
                    // The indexer is used rather than a try-get. How an unknown alias is handled
                    // depends on KonstruktDictionary's indexer.
                    return config.Sections[collectionSourceAlias];
                case Models.KonstruktCollectionSourceType.ContextApp:
                    return config.ContextApps[collectionSourceAlias];
                case Models.KonstruktCollectionSourceType.Dashboard:
                    return config.Dashboards[collectionSourceAlias];
                default:
                    // Reached by any source type not listed above.
                    throw new ApplicationException($"Unknown container type `{collectionSourceType}`");
            }
        }
    }
}
