/*
 * Cancelable notification carrying an entity that is about to be deleted; handlers can cancel it,
 * and Entity returns the target object.
 */
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Notifications;

namespace Konstrukt.Events
{
    public class KonstruktEntityDeletingNotification : CancelableObjectNotification<object>
    {
        public KonstruktEntityDeletingNotification(object target, EventMessages messages) : base(target, messages)
        {
        }
        public object Entity => Target;
    }
}
