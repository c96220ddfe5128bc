// Stand-in for Umbraco's IEntityService, whose implementation needs Umbraco's unserved database
// layer: entities that a test or the host adds are kept in memory. Only the members the tree
// helpers call work: GetKey(int, UmbracoObjectTypes), Get(int, UmbracoObjectTypes) and
// Get(Guid, UmbracoObjectTypes); the rest throw NotSupportedException.
using System.Reflection;
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Models.Entities;
using Umbraco.Cms.Core.Services;
using Umbraco.Extensions;

namespace UmbracoHost;

public class InMemoryEntityService : DispatchProxy
{
    private readonly List<IEntitySlim> _entities = new();

    public static IEntityService Create() => Create<IEntityService, InMemoryEntityService>();

    public void Add(IEntitySlim entity) => _entities.Add(entity);

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        var parameters = method!.GetParameters().Select(x => x.ParameterType).ToArray();
        var found = parameters.Length == 2 && parameters[1] == typeof(UmbracoObjectTypes)
            ? _entities.FirstOrDefault(x => x.NodeObjectType == ((UmbracoObjectTypes)args![1]!).GetGuid()
                && (parameters[0] == typeof(int) ? x.Id.Equals(args[0]) : x.Key.Equals(args[0])))
            : null;

        return (method.Name, parameters.FirstOrDefault()) switch
        {
            ("GetKey", var id) when id == typeof(int) && parameters.Length == 2 => found == null ? Attempt<Guid>.Fail() : Attempt.Succeed(found.Key),
            ("Get", var id) when (id == typeof(int) || id == typeof(Guid)) && parameters.Length == 2 => found,
            _ => throw new NotSupportedException($"The in-memory entity service has no {method.Name}")
        };
    }
}
