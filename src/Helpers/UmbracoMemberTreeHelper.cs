/*
 * Entity tree helper for the member tree, binding the shared lookup logic to the Member object
 * type and the member UDI entity type.
 */
using System;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;

namespace Konstrukt.Helpers
{
    public class UmbracoMemberTreeHelper : UmbracoEntityTreeHelper
    {
        public override string TreeAlias => "member";

        public override UmbracoObjectTypes UmbracoObjectType => UmbracoObjectTypes.Member;

        public override string UdiEntityType => "member";

        public UmbracoMemberTreeHelper(Lazy<IEntityService> entityService) : base(entityService)
        {
        }
    }
}
