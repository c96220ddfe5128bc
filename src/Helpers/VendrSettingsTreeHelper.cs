/*
 * Builds and parses composite ids for the vendrsettings tree, where ids are keyed by a store Guid
 * and parts are joined with a double underscore. GetUniqueId prefixes the node id with the storeId
 * query value when one is present. GetEntityId returns the store Guid, and GetPath builds a
 * comma-separated path from the root.
 */
using System;
using Umbraco.Cms.Core;
using Microsoft.AspNetCore.Http;

namespace Konstrukt.Helpers
{
    public class VendrSettingsTreeHelper : IKonstruktTreeHelper
    {
        public string TreeAlias => "vendrsettings";

        public string GetUniqueId(string nodeId, FormCollection queryString)
        {
            // Without a storeId value, the node id passes through unchanged and stays a single
            // part.
            if (!queryString.TryGetValue("storeId", out var storeId)) return nodeId;

            return CreateCompositeId(storeId, nodeId);
        }

        public object GetEntityId(string uniqueId)
        {
            var parts = SplitCompositeId(uniqueId);

            // Only the first part is checked, so both a bare store Guid and a "store__node" id
            // give back the store Guid.
            if (parts.Length >= 1 && Guid.TryParse(parts[0], out var storeId))
            {
                return storeId;
            }

            throw new ApplicationException("Invalid unique ID");
        }

        public string GetPath(string uniqueId)
        {
            var parts = SplitCompositeId(uniqueId);

            // A lone store Guid g gives the path root,g.
            if (parts.Length == 1 && Guid.TryParse(parts[0], out var storeId))
            {
                return $"{Constants.System.RootString},{storeId}";
            }

            if (parts.Length == 2 && Guid.TryParse(parts[0], out var storeId2) && int.TryParse(parts[1], out var nodeId))
            {
                var path = $"{Constants.System.RootString},{storeId2}";
                // Node ids above 10 get an extra 10 segment between store and node: store g with
                // node 12 gives root,g,10,12, while node 5 gives root,g,5.
                if (nodeId > 10) path += ",10";
                path += $",{nodeId}";
                return path;
            }

            throw new ApplicationException("Invalid unique ID");
        }

        protected string CreateCompositeId(params object[] idParts)
            => string.Join("__", idParts);

        protected string[] SplitCompositeId(string uniqueId)
            => uniqueId.Split(new[] { "__" }, StringSplitOptions.RemoveEmptyEntries);
    }
}
