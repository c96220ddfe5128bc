using Konstrukt.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Umbraco.Cms.Core.Events;

namespace Konstrukt.Persistence;

/// <summary>
/// Context object containing dependencies passed to a repository.
/// </summary>
public class KonstruktRepositoryContext
{
    /// <summary>
    /// Both services are resolved once, at construction, so a context built from a provider that
    /// lacks either registration throws here rather than on first use.
    /// </summary>
    public KonstruktRepositoryContext(KonstruktCollectionConfig collectionConfig, IServiceProvider services)
    {
        Collection = collectionConfig;
        Services = services;

        // Cached so the repository does not go back to the provider for every save or delete.
        EventAggregator = services.GetRequiredService<IEventAggregator>();
        EventMessagesFactory = services.GetRequiredService<IEventMessagesFactory>();
    }

    /// <summary>
    /// The configuration object for the collection this repository pertains to.
    /// </summary>
    public KonstruktCollectionConfig Collection { get; }

    /// <summary>
    /// That application service provider.
    /// </summary>
    public IServiceProvider Services { get; }

    /// <summary>
    /// The service to use for triggering events.
    /// </summary>
    public IEventAggregator EventAggregator { get; }

    /// <summary>
    /// The factory for creating new <see cref="EventMessages"/>.
    /// </summary>
    public IEventMessagesFactory EventMessagesFactory { get; }
}
