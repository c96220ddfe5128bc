/*
 * Carries Umbraco's IShortStringHelper to each builder, which uses it to derive aliases from
 * names.
 */
using Umbraco.Cms.Core.Strings;

namespace Konstrukt.Configuration.Builders {
    public class KonstruktConfigBuilderContext {
        public IShortStringHelper ShortStringHelper { get; }

        public KonstruktConfigBuilderContext(IShortStringHelper shortStringHelper) {
            ShortStringHelper = shortStringHelper;
        }
    }
}
