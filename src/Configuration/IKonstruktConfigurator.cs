/*
 * Setup hook that receives the config builder so it can register configuration.
 */
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Builders;

namespace Konstrukt.Configuration
{
    public interface IKonstruktConfigurator
    {
        void Configure(KonstruktConfigBuilder builder);
    }
}
