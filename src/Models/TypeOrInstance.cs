using System.Linq;
using Umbraco.Extensions;

namespace Konstrukt.Models;

/// <summary>
/// Holds either a type to construct later or an existing instance; the Type constructor accepts
/// only types assignable to TBaseType.
/// </summary>
public class TypeOrInstance<TBaseType>
{
    public TypeOrInstance(Type type)
    {
        if (!typeof(TBaseType).IsAssignableFrom(type))
        {
            throw new ApplicationException($"Type {type} does not inherit from base type {typeof(TBaseType)}");
        }

        Type = type;
    }

    public TypeOrInstance(TBaseType instance)
    {
        // An instance constructor leaves Type null, and IsType and ResolveType fall back to the
        // instance's runtime type.
        Instance = instance;
    }

    public Type? Type { get; }
    public TBaseType? Instance { get; }

    /// <summary>
    /// Resolves an instance of the object, if this TypeOrInstance was created using a Type, an instance will be resolved from a supplied service provider.
    /// </summary>
    /// <param name="services">
    /// The service provider to resolve the instance from, if the TypeOrInstance was created using a Type.
    /// If null, an instance will still be resolved, but will not support dependency injection.
    /// </param>
    /// <returns>The instance.</returns>
    public TBaseType? Resolve(IServiceProvider? services = null)
    {
        // A supplied instance always wins and is shared across every call to Resolve.
        if (Instance != null)
        {
            return Instance;
        }

        if (services == null)
        {
            // With no provider, picks the public constructor with the most parameters and passes
            // null for every one; a type with no public constructor fails here.
            var ctrArgs = Type!.GetConstructors(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .Select(x => Tuple.Create(x, x.GetParameters()))
                .OrderByDescending(x => x.Item2.Length)
                .ToList().FirstOrDefault();

            return (TBaseType?)ctrArgs!.Item1.Invoke(Enumerable.Repeat<object>(null!, ctrArgs.Item2.Length).ToArray());
        }

        // A registered service is preferred; otherwise the type is built through the provider so
        // its dependencies are injected.
        var instance = services.GetService(Type!);
        if (instance != null) return (TBaseType)instance;

        return (TBaseType?)services.CreateInstance(Type!);
    }

    /// <summary>
    /// Determines if this TypeOrInstance is for the specified type.
    /// </summary>
    /// <param name="otherType">The type to check for.</param>
    public bool IsType(Type otherType)
    {
        if (Type == null)
        {
            return Instance!.GetType() == otherType;
        }
        return Type == otherType;
    }

    /// <summary>
    /// Resolves the type.
    /// </summary>
    public Type ResolveType() => Type ?? Instance!.GetType();
}
