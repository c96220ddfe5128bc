/*
 * Wraps an Umbraco operation outcome together with its event messages, with factory methods for
 * success, cancellation by an event, and failure. The failure overload that takes an exception
 * records the exception's message as an error event message before it builds the result, so
 * callers can read the cause from the messages.
 */
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Services;

namespace Konstrukt;

public class OperationResult : Umbraco.Cms.Core.Services.OperationResult<OperationResultType>
{
    public OperationResult(OperationResultType result, EventMessages eventMessages)
        : base(result, eventMessages)
    {

    }

    public static OperationResult Succeed(EventMessages eventMessages)
    {
        return new OperationResult(OperationResultType.Success, eventMessages);
    }

    public static OperationResult Cancel(EventMessages eventMessages)
    {
        return new OperationResult(OperationResultType.FailedCancelledByEvent, eventMessages);
    }

    public static OperationResult Fail(EventMessages eventMessages)
    {
        return new OperationResult(OperationResultType.FailedExceptionThrown, eventMessages);
    }

    public static OperationResult Fail(EventMessages eventMessages, Exception exception)
    {
        // The message goes into the caller's own collection with an empty category, so anyone
        // holding the same EventMessages instance sees it too.
        eventMessages.Add(new EventMessage("", exception.Message, EventMessageType.Error));
        return new OperationResult(OperationResultType.FailedExceptionThrown, eventMessages);
    }
}
