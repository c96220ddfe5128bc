/*
 * A section's trees and dashboards, keyed by string. The setters are internal, so only this
 * assembly can replace them.
 */
using Konstrukt.Collections;

namespace Konstrukt.Configuration
{
    public interface IKonstruktSectionConfig
    {
        string Alias { get; }
        KonstruktDictionary<string, KonstruktTreeConfig> Trees { get; internal set; }
        KonstruktDictionary<string, KonstruktDashboardConfig> Dashboards { get; internal set; }
    }
}
