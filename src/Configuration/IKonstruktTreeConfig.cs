/*
 * A tree's child items keyed by string, alongside the tree's alias.
 */
using Konstrukt.Collections;

namespace Konstrukt.Configuration
{
    public interface IKonstruktTreeConfig
    {
        string Alias { get; }
        KonstruktDictionary<string, KonstruktChildItemConfig> Items { get; }
    }
}
