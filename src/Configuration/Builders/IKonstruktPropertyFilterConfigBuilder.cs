/*
 * Builds the config for one property filter on the entity type.
 */
namespace Konstrukt.Configuration.Builders
{
    public interface IKonstruktPropertyFilterConfigBuilder<TEntityType>
    {
        KonstruktPropertyFilterConfig Build();
    }
}
