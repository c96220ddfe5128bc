/*
 * Exposes a sequence of data view configs.
 */
using System.Collections.Generic;

namespace Konstrukt.Configuration
{
    public interface IKonstruktDataViewsConfig
    {
        IEnumerable<KonstruktDataViewConfig> DataViews { get; }
    }
}
