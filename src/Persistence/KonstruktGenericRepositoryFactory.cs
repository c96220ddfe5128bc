using Konstrukt.Configuration;

namespace Konstrukt.Persistence;

/// <summary>
/// Abstract base class for repository factories.
/// </summary>
public abstract class KonstruktGenericRepositoryFactory
{
    /// <summary>
    /// Returns the non-generic repository that serves the given collection configuration.
    /// </summary>
    internal abstract IKonstruktRepository GetRepository(KonstruktCollectionConfig collection);
}
