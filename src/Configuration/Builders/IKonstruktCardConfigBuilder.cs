/*
 * Builds a card config for collections of the given entity type.
 */
namespace Konstrukt.Configuration.Builders
{
    public interface IKonstruktCardConfigBuilder<TEntityType>
    {
        KonstruktCardConfig Build();
    }
}
