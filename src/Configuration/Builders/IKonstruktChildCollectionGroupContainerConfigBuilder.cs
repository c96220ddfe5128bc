/*
 * Contract for builders that gather child collections into named groups, with an optional icon.
 * Without a callback the group builder is returned; with a callback or a ready-made builder the
 * container is returned.
 */
using System;

namespace Konstrukt.Configuration.Builders
{
    public interface IKonstruktChildCollectionGroupContainerConfigBuilder<TBuilder>
    {
        KonstruktChildCollectionGroupConfigBuilder AddChildCollectionGroup(string name);
        KonstruktChildCollectionGroupConfigBuilder AddChildCollectionGroup(string name, string icon);
        TBuilder AddChildCollectionGroup(string name, Action<KonstruktChildCollectionGroupConfigBuilder> groupConfig);
        TBuilder AddChildCollectionGroup(string name, string icon, Action<KonstruktChildCollectionGroupConfigBuilder> groupConfig);
        TBuilder AddChildCollectionGroup(KonstruktChildCollectionGroupConfigBuilder groupConfig);
    }
}
