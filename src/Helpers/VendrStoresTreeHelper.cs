/*
 * Builds and parses double-underscore composite ids for the vendr stores tree, keyed by a store
 * Guid. The storeId query value, when present, becomes the first part of the unique id. The entity
 * id is that Guid, and paths run from the root through the store to the node.
 */
using System;
using Umbraco.Cms.Core;
using Microsoft.AspNetCore.Http;

namespace Konstrukt.Helpers
{
    public class VendrStoresTreeHelper : IKonstruktTreeHelper
    {
        public string TreeAlias => "vendr";

        public string GetUniqueId(string nodeId, FormCollection queryString)
        {
            // With no storeId in the query string, the node id is returned as is.
            if (!queryString.TryGetValue("storeId", out var storeId)) return nodeId;

            return CreateCompositeId(storeId, nodeId);
        }

        public object GetEntityId(string uniqueId)
        {
            var parts = SplitCompositeId(uniqueId);

            // Any id whose first part parses as a Guid resolves to that store, whatever follows
            // it.
            if (parts.Length >= 1 && Guid.TryParse(parts[0], out var storeId))
            {
                return storeId;
            }

            throw new ApplicationException("Invalid unique ID");
        }

        public string GetPath(string uniqueId)
        {
            var parts = SplitCompositeId(uniqueId);

            if (parts.Length == 1 && Guid.TryParse(parts[0], out var storeId))
            {
                // A store-only id gives root,store.
                return $"{Constants.System.RootString},{storeId}";
            }

            if (parts.Length == 2 && Guid.TryParse(parts[0], out var storeId2) && int.TryParse(parts[1], out var nodeId))
            {
                var path = $"{Constants.System.RootString},{storeId2}";
                // For node ids greater than 10, a 10 segment is inserted first: node 15 under
                // store g gives root,g,10,15, and node 3 gives root,g,3.
                if (nodeId > 10) path += ",10";
                path += $",{nodeId}";
                return path;
            }

            throw new ApplicationException("Invalid unique ID");
        }

        protected string CreateCompositeId(params object[] idParts)
            => string.Join("__", idParts);

        /// <summary>
        /// Empty entries are removed, so "g__" splits to one part and is treated as a store-only
        /// id.
        /// </summary>
        protected string[] SplitCompositeId(string uniqueId)
            => uniqueId.Split(new[] { "__" }, StringSplitOptions.RemoveEmptyEntries);
    }
}
