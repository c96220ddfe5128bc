using Konstrukt.Collections;
using Konstrukt.Configuration.ListViewLayouts;
using System.Linq;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration for a Konstrukt collection list view
    /// </summary>
    public class KonstruktListViewConfig
    {
        /// <summary>
        /// Gets the fields to display on the Konstrukt collection list view
        /// </summary>
        public KonstruktCollection<KonstruktListViewFieldConfig> Fields { get; internal set; }
        /// <summary>
        /// The getter below falls back to this list whenever _layouts is empty.
        /// </summary>
        public KonstruktCollection<KonstruktListViewLayout> _defaultLayouts;
        public KonstruktCollection<KonstruktListViewLayout> _layouts;
        /// <summary>
        /// Gets the amount of items to show per page of the Konstrukt collection list view
        /// </summary>
        public int PageSize { get; internal set; }
        /// <summary>
        /// Gets the layouts available on the Konstrukt collection list view
        /// </summary>
        public KonstruktCollection<KonstruktListViewLayout> Layouts
        {
            get
            {
                // When no layouts are configured, a single table layout is used. The list view
                // therefore always offers at least one layout. This depends on _layouts not being
                // null, so the setter must never receive null.
                return _layouts.Any()
                    ? _layouts
                    : _defaultLayouts;
            }
            internal set
            {
                _layouts = value;
            }
        }
        internal KonstruktListViewConfig()
        {
            // The default page size is 20 items.
            this.PageSize = 20;
            this.Fields = new KonstruktCollection<KonstruktListViewFieldConfig>();
            // The setter is assigned an empty list rather than null, so the Any() call in the
            // getter is always safe.
            this.Layouts = new KonstruktCollection<KonstruktListViewLayout>();
            this._defaultLayouts = new KonstruktCollection<KonstruktListViewLayout>(new KonstruktListViewLayout[]
            {
                new KonstruktTableListViewLayout()
            });
        }
    }
}
