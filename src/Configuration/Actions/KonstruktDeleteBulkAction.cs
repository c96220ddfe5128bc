/*
 * Preset delete bulk action whose constructor replaces the inherited default icon and fills in the
 * alias, name and Angular service.
 */
namespace Konstrukt.Configuration.Actions
{
    public class KonstruktDeleteBulkAction : KonstruktBulkAction
    {
        public KonstruktDeleteBulkAction()
        {
            Icon = "icon-trash";
            Alias = "delete";
            Name = "Delete";
            AngularServiceName = "konstruktDeleteBulkActionService";
        }
    }
}
