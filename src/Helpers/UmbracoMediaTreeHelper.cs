/*
 * Entity tree helper for the media tree, binding the shared lookup logic to the Media object type
 * and the media UDI entity type.
 */
using System;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;

namespace Konstrukt.Helpers
{
    public class UmbracoMediaTreeHelper : UmbracoEntityTreeHelper
    {
        public override string TreeAlias => "media";

        public override UmbracoObjectTypes UmbracoObjectType => UmbracoObjectTypes.Media;

        public override string UdiEntityType => "media";

        public UmbracoMediaTreeHelper(Lazy<IEntityService> entityService) : base(entityService)
        {
        }
    }
}
