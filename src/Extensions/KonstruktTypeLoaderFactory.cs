/*
 * Creates a TypeLoader whose scanning uses an assembly provider rooted at Konstrukt's own
 * assembly, with loggers from the builder's logger factory; AddKonstruktCore uses it to find
 * configurator types.
 */
using System.Reflection;
using Microsoft.Extensions.Logging;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.DependencyInjection;
using Umbraco.Cms.Core.Logging;

namespace Konstrukt.Extensions
{
    internal class KonstruktTypeLoaderFactory
    {
        public static TypeLoader Create(IUmbracoBuilder builder)
        {
            var assemblyProvider = new DefaultUmbracoAssemblyProvider(typeof(KonstruktConstants).Assembly, builder.BuilderLoggerFactory);
            return new TypeLoader(
                new TypeFinder(builder.BuilderLoggerFactory.CreateLogger<TypeFinder>(), assemblyProvider),
                builder.BuilderLoggerFactory.CreateLogger<TypeLoader>());
        }
    }
}
