/*
 * Built-in table layout using the list icon and the table view, flagged as system like the grid
 * layout.
 */
namespace Konstrukt.Configuration.ListViewLayouts
{
    public class KonstruktTableListViewLayout : KonstruktListViewLayout
    {
        public KonstruktTableListViewLayout() : base()
        {
            Name = "Table";
            Alias = "table";
            Icon = "icon-list";
            View = "/App_Plugins/Konstrukt/backoffice/listview/listviewlayout.table.html";
            IsSystem = true;
        }
    }
}
