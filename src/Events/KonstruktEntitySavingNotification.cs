/*
 * Cancelable notification raised before a save, carrying a BeforeAndAfter<object> target; handlers
 * may cancel it, and Entity returns the target as given.
 */
using Konstrukt.Models;
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Notifications;

namespace Konstrukt.Events
{
    public class KonstruktEntitySavingNotification : CancelableObjectNotification<BeforeAndAfter<object>>
    {
        public KonstruktEntitySavingNotification(BeforeAndAfter<object> target, EventMessages messages) : base(target, messages)
        {
        }

        public BeforeAndAfter<object> Entity => Target;
    }
}
