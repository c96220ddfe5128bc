/*
 * Resolves an entity's UDI by delegating to Umbraco's GetUdi extension, with no custom mapping.
 */
using Umbraco.Cms.Core.Models.Entities;
using Umbraco.Extensions;

namespace Konstrukt.Resolvers;

internal class DefaultKonstruktNodeUdiResolver : IKonstruktNodeUdiResolver
{
    public Umbraco.Cms.Core.Udi? Resolve(IEntity entity)
    {
        return entity.GetUdi();
    }
}
