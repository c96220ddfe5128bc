/*
 * Notification raised with a deleted entity as its target; Entity returns that target as a plain,
 * untyped object.
 */
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Notifications;

namespace Konstrukt.Events
{
    public class KonstruktEntityDeletedNotification : ObjectNotification<object>
    {
        public KonstruktEntityDeletedNotification(object target, EventMessages messages) : base(target, messages)
        {
        }
        public object Entity => Target;
    }
}
