/*
 * Bundles the action type with the user groups and a service provider; an action's IsVisible
 * receives it to decide whether that action shows.
 */
using Konstrukt.Configuration.Contexts;
using System;
using System.Collections.Generic;
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.Actions
{
    public class KonstruktActionVisibilityContext : ContextBase
    {
        public KonstruktActionType ActionType { get; }

        public KonstruktActionVisibilityContext(KonstruktActionType actionType, IEnumerable<IReadOnlyUserGroup> userGroups, IServiceProvider serviceProvider)
        {
            ActionType = actionType;
            // UserGroups and ServiceProvider are inherited from ContextBase and set here.
            UserGroups = userGroups;
            ServiceProvider = serviceProvider;
        }
    }
}
