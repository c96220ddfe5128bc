/*
 * Maps tree node ids to Umbraco entity identifiers through the entity service, with each subclass
 * fixing the tree alias, object type and UDI entity type. GetEntityId turns an int or Guid id into
 * a UDI string, and GetPath loads the entity to read its path. The entity service is lazy, so it
 * is resolved only on the first lookup.
 */
using System;
using System.Globalization;
using Microsoft.AspNetCore.Http;
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Models.Entities;
using Umbraco.Cms.Core.Services;

namespace Konstrukt.Helpers
{
    public abstract class UmbracoEntityTreeHelper : IKonstruktTreeHelper
    {
        private Lazy<IEntityService> _entityService;

        protected UmbracoEntityTreeHelper(Lazy<IEntityService> entityService)
        {
            _entityService = entityService;
        }

        public abstract string TreeAlias { get; }

        /// <summary>
        /// By default the node id is used unchanged and the query string is ignored.
        /// </summary>
        public virtual string GetUniqueId(string nodeId, FormCollection queryString)
        {
            return nodeId;
        }

        public virtual object GetEntityId(string uniqueId)
        {
            // A Guid is used directly. An integer such as "1234" is first turned into its key
            // using the subclass's object type, and then formatted as a UDI.
            if (!Guid.TryParse(uniqueId, out var guid))
            {
                if(int.TryParse(uniqueId, NumberStyles.Integer, CultureInfo.InvariantCulture, out var intId))
                {
                    guid = _entityService.Value.GetKey(intId, UmbracoObjectType).Result;
                }
            }

            // guid stays empty when neither parse succeeds, so such ids fall through to the
            // exception below.
            if (guid != Guid.Empty)
            {
                return Udi.Create(UdiEntityType, guid).ToString();
            }

            throw new ApplicationException("Unkown ID type for ID '" + uniqueId + "'");
        }

        public virtual string GetPath(string uniqueId)
        {
            return GetEntity(uniqueId).Path;
        }

        protected virtual IEntitySlim GetEntity(string uniqueId)
        {
            // Integers are tried before Guids, the reverse of GetEntityId; the two formats never
            // overlap, so the order does not change the result.
            if (int.TryParse(uniqueId, NumberStyles.Integer, CultureInfo.InvariantCulture, out var intId))
            {
                return _entityService.Value.Get(intId, UmbracoObjectType);
            }

            if (Guid.TryParse(uniqueId, out var guid))
            {
                return _entityService.Value.Get(guid, UmbracoObjectType);
            }

            throw new ApplicationException("Unkown ID type for ID '" + uniqueId + "'");
        }

        public abstract UmbracoObjectTypes UmbracoObjectType { get; }

        public abstract string UdiEntityType { get; }
    }
}
