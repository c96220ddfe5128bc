/*
 * Built-in grid layout: its constructor fills in the name, alias, icon and view, and marks the
 * layout as system through IsSystem.
 */
namespace Konstrukt.Configuration.ListViewLayouts
{
    public class KonstruktGridListViewLayout : KonstruktListViewLayout
    {
        public KonstruktGridListViewLayout() : base()
        {
            Name = "Grid";
            Alias = "grid";
            Icon = "icon-grid";
            View = "/App_Plugins/Konstrukt/backoffice/listview/listviewlayout.grid.html";
            IsSystem = true;
        }
    }
}
