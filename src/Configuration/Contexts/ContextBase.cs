/*
 * Shared base for the context objects passed to predicates, holding the current user groups and a
 * service provider.
 */
using System;
using System.Collections.Generic;
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.Contexts
{
    public abstract class ContextBase
    {
        public IEnumerable<IReadOnlyUserGroup> UserGroups { get; set; }
        public IServiceProvider ServiceProvider { get; set; }
    }
}
