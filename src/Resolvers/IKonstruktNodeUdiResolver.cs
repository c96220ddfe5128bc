using Umbraco.Cms.Core.Models.Entities;

namespace Konstrukt.Resolvers;

public interface IKonstruktNodeUdiResolver
{
    /// <summary>
    /// Gives the Udi of a tree node's entity. The default resolver hands on to GetUdi(), which
    /// throws NotSupportedException for an entity that has no Udi.
    /// </summary>
    Umbraco.Cms.Core.Udi? Resolve(IEntity entity);
}
