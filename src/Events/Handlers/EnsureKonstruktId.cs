/*
 * At application start, checks the bound Konstrukt settings for an instance id. When the id is
 * blank, a GUID is generated and written to configuration under "Konstrukt:Id". Write failures are
 * logged and do not stop startup.
 */
using System;
using Konstrukt.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Notifications;

namespace Konstrukt.Events.Handlers
{
    /// <summary>
    /// Handles the UmbracoApplicationStartingNotification event, ensuring a Konstrukt instance identifier is saved to config
    /// </summary>
    public class EnsureKonstruktId : INotificationHandler<UmbracoApplicationStartingNotification>
    {
        private readonly IOptionsMonitor<KonstruktSettings> _settings;
        private readonly IConfigManipulator _configManipulator;
        private readonly ILogger<EnsureKonstruktId> _logger;

        public EnsureKonstruktId(IOptionsMonitor<KonstruktSettings> settings,
            IConfigManipulator configManipulator,
            ILogger<EnsureKonstruktId> logger)
        {
            _settings = settings;
            _configManipulator = configManipulator;
            _logger = logger;
        }

        public void Handle(UmbracoApplicationStartingNotification notification)
        {
            // CurrentValue reflects the configuration as currently bound, so an id already saved
            // is kept and no new one is made.
            var id = _settings.CurrentValue.Id;
            if (string.IsNullOrWhiteSpace(id))
            {
                id = Guid.NewGuid().ToString();
                try
                {
                    _configManipulator.SaveConfigValue("Konstrukt:Id", id);
                }
                catch (Exception ex)
                {
                    // Catching here keeps startup going when configuration cannot be written; the
                    // id stays blank, so a new one is generated on the next start.
                    _logger.LogError(ex, "Couldn't update config files with a Konstrukt instance identifier");
                }
            }
        }
    }
}
