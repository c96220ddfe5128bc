/*
 * Returns the groups of the current backoffice user, or an empty sequence when no user is
 * available.
 */
using Microsoft.Extensions.DependencyInjection;
using Umbraco.Cms.Core.Models.Membership;
using Umbraco.Cms.Core.Security;

namespace Konstrukt;

internal static class ServiceProviderExtensions
{
    public static IEnumerable<IReadOnlyUserGroup> GetCurrentUserGroups(this IServiceProvider services)
    {
        // GetRequiredService throws when the accessor is not registered.
        var currentUser = services.GetRequiredService<IBackOfficeSecurityAccessor>()?.BackOfficeSecurity?.CurrentUser;
        if (currentUser != null)
        {
            return currentUser.Groups;
        }

        return Enumerable.Empty<IReadOnlyUserGroup>();
    }
}
