/*
 * Builds the config for one editor field of the given entity type.
 */
namespace Konstrukt.Configuration.Builders
{
    public interface IKonstruktEditorFieldConfigBuilder<TEntityType>
    {
        KonstruktEditorFieldConfig Build();
    }
}
