/*
 * Builder that exposes its action's type and builds that action's config.
 */
using System;

namespace Konstrukt.Configuration.Builders
{
    public interface IKonstruktActionConfigBuilder
    {
        Type ActionType { get; }

        KonstruktActionConfig Build();
    }
}
