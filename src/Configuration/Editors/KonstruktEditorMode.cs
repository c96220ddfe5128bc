/*
 * Whether an editor creates or edits an entity; Create is 0 and so the default.
 */
namespace Konstrukt.Configuration.Editors
{
    public enum KonstruktEditorMode
    {
        Create,
        Edit
    }
}
