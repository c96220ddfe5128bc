/*
 * Entity tree helper for the content tree, binding the shared lookup logic to the Document object
 * type and the document UDI entity type.
 */
using System;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;

namespace Konstrukt.Helpers
{
    public class UmbracoContentTreeHelper : UmbracoEntityTreeHelper
    {
        public override string TreeAlias => "content";

        public override UmbracoObjectTypes UmbracoObjectType => UmbracoObjectTypes.Document;

        public override string UdiEntityType => "document";

        public UmbracoContentTreeHelper(Lazy<IEntityService> entityService) : base(entityService)
        {
        }
    }
}
