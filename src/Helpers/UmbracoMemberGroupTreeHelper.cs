/*
 * Entity tree helper for the member groups tree, binding the shared lookup logic to the
 * MemberGroup object type and the member-group UDI entity type.
 */
using System;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;

namespace Konstrukt.Helpers
{
    public class UmbracoMemberGroupTreeHelper : UmbracoEntityTreeHelper
    {
        public override string TreeAlias => "memberGroups";

        public override UmbracoObjectTypes UmbracoObjectType => UmbracoObjectTypes.MemberGroup;

        public override string UdiEntityType => "member-group";

        public UmbracoMemberGroupTreeHelper(Lazy<IEntityService> entityService) : base(entityService)
        {
        }
    }
}
