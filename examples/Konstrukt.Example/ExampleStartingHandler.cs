/*
 * Prints the section count of the Konstrukt configuration when Konstrukt raises its starting
 * notification; the composer registers that handler with Umbraco's builder so the notification
 * reaches it.
 */
using Konstrukt.Events;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.DependencyInjection;
using Umbraco.Cms.Core.Events;
using Umbraco.Extensions;

namespace Konstrukt.Example;

public class ExampleStartingHandler : INotificationHandler<KonstruktStartingNotification>
{
    public void Handle(KonstruktStartingNotification notification) =>
        Console.WriteLine($"Konstrukt is starting with {notification.Config.Sections.Count} section(s)");
}

public class ExampleComposer : IComposer
{
    public void Compose(IUmbracoBuilder builder) =>
        builder.AddNotificationHandler<KonstruktStartingNotification, ExampleStartingHandler>();
}
