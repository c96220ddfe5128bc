/*
 * Notification carrying a KonstruktConfig as its target, so handlers can reach the configuration
 * through Config, which returns the target object itself.
 */
using Konstrukt.Configuration;
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Notifications;

namespace Konstrukt.Events
{
    public class KonstruktStartingNotification : ObjectNotification<KonstruktConfig>
    {
        public KonstruktStartingNotification(KonstruktConfig target, EventMessages messages) : base(target, messages)
        {
        }

        public KonstruktConfig Config => Target;
    }
}
