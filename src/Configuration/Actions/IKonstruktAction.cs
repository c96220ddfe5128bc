/*
 * Declares actions that decide their own visibility and run against a collection alias, entity ids
 * and untyped settings, plus the action kinds.
 */
namespace Konstrukt.Configuration.Actions
{
    public interface IKonstruktAction : IKonstruktActionBase
    {
        bool IsVisible(KonstruktActionVisibilityContext ctx);

        KonstruktActionResult Execute(string collectionAlias, object[] entityIds, object settings);
    }

    public enum KonstruktActionType
    {
        ContainerMenu,
        EntityMenu,
        Bulk,
        Row,
        Save,
    }
}
