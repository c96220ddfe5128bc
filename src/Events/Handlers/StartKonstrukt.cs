/*
 * At application start, builds the Konstrukt configuration and publishes a
 * KonstruktStartingNotification carrying that configuration and a set of event messages for other
 * handlers.
 */
using System;
using Konstrukt.Configuration;
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Notifications;

namespace Konstrukt.Events.Handlers
{
    /// <summary>
    /// Handles the UmbracoApplicationStartingNotification event, publishing a <see cref="KonstruktStartingNotification" />
    /// </summary>
    public class StartKonstrukt : INotificationHandler<UmbracoApplicationStartingNotification>
    {
        /// <summary>
        /// Lazy defers building the configuration until Handle runs, rather than when the handler
        /// is constructed.
        /// </summary>
        private readonly Lazy<KonstruktConfig> _config;
        private readonly IEventAggregator _eventAggregator;
        private readonly IEventMessagesFactory _eventMessagesFactory;

        public StartKonstrukt(Lazy<KonstruktConfig> config,
            IEventAggregator eventAggregator,
            IEventMessagesFactory eventMessagesFactory)
        {
            _config = config;
            _eventAggregator = eventAggregator;
            _eventMessagesFactory = eventMessagesFactory;
        }

        public void Handle(UmbracoApplicationStartingNotification notification)
        {
            // Reading Value here forces the configuration to be built at startup.
            var konstruktConfig = _config.Value;
            var eventMessages = _eventMessagesFactory.Get();
            var startingNotification = new KonstruktStartingNotification(konstruktConfig, eventMessages);
            _eventAggregator.Publish(startingNotification);
        }
    }
}
