/*
 * Notification raised after a save, whose target is a BeforeAndAfter<object> wrapping the entity;
 * Entity returns that same target object.
 */
using Konstrukt.Models;
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Notifications;

namespace Konstrukt.Events
{
    public class KonstruktEntitySavedNotification : ObjectNotification<BeforeAndAfter<object>>
    {
        public KonstruktEntitySavedNotification(BeforeAndAfter<object> target, EventMessages messages) : base(target, messages)
        {
        }
        public BeforeAndAfter<object> Entity => Target;
    }
}
