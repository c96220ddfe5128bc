/*
 * Describes a list view layout by its icon, name, alias and view path.
 */
namespace Konstrukt.Configuration.ListViewLayouts
{
    public class KonstruktListViewLayout
    {
        public string Icon { get; set; }
        public string Name { get; set; }
        public string Alias { get; set; }
        public string View { get; set; }

        /// <summary>
        /// Stays false unless a built-in layout sets it.
        /// </summary>
        internal virtual bool IsSystem { get; set; } = false;
    }
}
