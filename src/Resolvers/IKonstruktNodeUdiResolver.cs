using Umbraco.Cms.Core.Models.Entities;

namespace Konstrukt.Resolvers;

public interface IKonstruktNodeUdiResolver
{
    /// <summary>
    /// Gives the Udi of a tree node's entity, or null when it has none.
    /// </summary>
    Umbraco.Cms.Core.Udi? Resolve(IEntity entity);
}
