/*
 * Abstract factory that supplies the repository used for a given collection configuration.
 */
using Konstrukt.Configuration;

namespace Konstrukt.Persistence
{
    public abstract class KonstruktInternalRepositoryFactory
    {
        internal abstract IKonstruktRepository GetRepository(KonstruktCollectionConfig collection);
    }
}
