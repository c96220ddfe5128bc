/*
 * Builds the config for one field shown in a list view.
 */
namespace Konstrukt.Configuration.Builders
{
    public interface IKonstruktListViewFieldConfigBuilder<TEntityType>
    {
        KonstruktListViewFieldConfig Build();
    }
}
