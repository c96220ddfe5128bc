/*
 * Builds the config for one child item, of the kind a tree keeps in its Items.
 */
namespace Konstrukt.Configuration.Builders
{
    public interface IKonstruktChildItemConfigBuilder
    {
        KonstruktChildItemConfig Build();
    }
}
