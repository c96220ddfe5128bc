/*
 * Runs a callback against a service provider that can supply scoped services. Inside an HTTP
 * request it uses the request's own services; otherwise it creates a fresh scope that is disposed
 * when the callback finishes. The sync and async overloads, with and without a result, all make
 * the same choice.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Konstrukt;

public class ScopedExecutionContext
{
    /// <summary>
    /// May be null, in which case every call creates its own scope.
    /// </summary>
    private readonly IHttpContextAccessor? _httpContextAccessor;
    private readonly IServiceProvider _serviceProvider;

    public ScopedExecutionContext(IHttpContextAccessor? httpContextAccessor, IServiceProvider serviceProvider)
    {
        _httpContextAccessor = httpContextAccessor;
        _serviceProvider = serviceProvider;
    }

    public void Execute(Action<IServiceProvider> action)
    {
        // No scope is created on this path, so services resolved by the callback share the current
        // request's lifetime.
        if (_httpContextAccessor?.HttpContext?.RequestServices != null)
        {
            action.Invoke(_httpContextAccessor.HttpContext.RequestServices);
            return;
        }

        // Scoped services from this scope are disposed when the method exits, so the callback must
        // not keep them.
        using var scope = _serviceProvider.CreateScope();
        action.Invoke(scope.ServiceProvider);
    }

    public TResult Execute<TResult>(Func<IServiceProvider, TResult> action)
    {
        if (_httpContextAccessor?.HttpContext?.RequestServices != null)
        {
            return action.Invoke(_httpContextAccessor.HttpContext.RequestServices);
        }

        using var scope = _serviceProvider.CreateScope();
        return action.Invoke(scope.ServiceProvider);
    }

    public async Task ExecuteAsync(Func<IServiceProvider, CancellationToken, Task> action, CancellationToken cancellationToken = default)
    {
        if (_httpContextAccessor?.HttpContext?.RequestServices != null)
        {
            await action.Invoke(_httpContextAccessor.HttpContext.RequestServices, cancellationToken);
            return;
        }

        // Awaiting here keeps the scope alive until the asynchronous work completes.
        using var scope = _serviceProvider.CreateScope();
        await action.Invoke(scope.ServiceProvider, cancellationToken);
    }

    public async Task<TResult> ExecuteAsync<TResult>(Func<IServiceProvider, CancellationToken, Task<TResult>> action, CancellationToken cancellationToken = default)
    {
        if (_httpContextAccessor?.HttpContext?.RequestServices != null)
        {
            return await action.Invoke(_httpContextAccessor.HttpContext.RequestServices, cancellationToken);
        }

        using var scope = _serviceProvider.CreateScope();
        return await action.Invoke(scope.ServiceProvider, cancellationToken);
    }
}
