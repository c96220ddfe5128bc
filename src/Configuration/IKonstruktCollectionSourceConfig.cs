/*
 * Anything that owns collections keyed by string, together with its alias and the kind of host it
 * is, such as a section or a dashboard.
 */
using Konstrukt.Collections;
using Konstrukt.Models;

namespace Konstrukt.Configuration
{
    public interface IKonstruktCollectionSourceConfig
    {
        string Alias { get; }
        KonstruktCollectionSourceType CollectionSourceType { get; }
        KonstruktDictionary<string, KonstruktCollectionConfig> Collections { get; }
    }
}
