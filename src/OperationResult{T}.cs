/*
 * Extends the result with an optional typed model so that operations can return data alongside
 * their outcome. Failure with an exception records the exception's message as an error event
 * message, as the non-generic version does. The two-argument Fail forwards to the three-argument
 * one with a default model.
 */
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Services;

namespace Konstrukt;

public class OperationResult<T> : OperationResult
{
    /// <summary>
    /// Keeps its default value when the result is built without a model or through the two-argument
    /// Fail.
    /// </summary>
    public T? Model { get; }
        
    public OperationResult(OperationResultType result, EventMessages eventMessages)
        : base(result, eventMessages)
    {
            
    }

    public OperationResult(OperationResultType result, EventMessages eventMessages, T model)
        : base(result, eventMessages)
    {
        Model = model;
    }

    public static OperationResult<T> Succeed(EventMessages eventMessages, T model)
    {
        return new OperationResult<T>(OperationResultType.Success, eventMessages, model);
    }

    public static OperationResult<T> Cancel(EventMessages eventMessages, T model)
    {
        return new OperationResult<T>(OperationResultType.FailedCancelledByEvent, eventMessages, model);
    }

    /// <summary>
    /// `new` hides the base Fail(EventMessages, Exception) so that callers of this type get the
    /// typed result back.
    /// </summary>
    public static new OperationResult<T> Fail(EventMessages eventMessages, Exception exception)
    {
        return Fail(eventMessages, exception, default!);
    }

    public static OperationResult<T> Fail(EventMessages eventMessages, Exception exception, T model)
    {
        eventMessages.Add(new EventMessage("", exception.Message, EventMessageType.Error));
        return new OperationResult<T>(OperationResultType.FailedExceptionThrown, eventMessages, model);
    }
}
