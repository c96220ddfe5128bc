using Konstrukt.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Konstrukt.Persistence;

/// <summary>
/// Makes the repository of a collection: its own repository type, or the default one that reads
/// and writes the collection's database.
/// </summary>
internal class KonstruktRepositoryFactory : KonstruktGenericRepositoryFactory
{
    private readonly IServiceProvider _services;

    public KonstruktRepositoryFactory(IServiceProvider services)
    {
        _services = services;
    }

    internal override IKonstruktRepository GetRepository(KonstruktCollectionConfig collection)
    {
        var repositoryType = collection.RepositoryType
            ?? typeof(KonstruktDatabaseRepository<,>).MakeGenericType(collection.EntityType, collection.IdProperty.Type);

        return (IKonstruktRepository)ActivatorUtilities.CreateInstance(_services, repositoryType, new KonstruktRepositoryContext(collection, _services));
    }
}
