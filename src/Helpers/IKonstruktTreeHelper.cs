/*
 * Builds a unique id from a node id and form data, and reads the entity id and path back from that
 * unique id, for one tree alias.
 */
using Microsoft.AspNetCore.Http;
using System.Net.Http.Headers;

namespace Konstrukt.Helpers
{
    public interface IKonstruktTreeHelper
    {
        string TreeAlias { get; }
        string GetUniqueId(string nodeId, FormCollection queryString);
        object GetEntityId(string uniqueId);
        string GetPath(string uniqueId);

    }
}
