/*
 * Describes one bulk action for a list view by its icon, alias, display name and Angular service
 * name, with the icon defaulting to "icon-settings".
 */
namespace Konstrukt.Configuration.Actions
{
    public class KonstruktBulkAction
    {
        public string? Icon { get; set; }
        public string? Alias { get; set; }
        public string? Name { get; set; }
        public string? AngularServiceName { get; set; }

        public KonstruktBulkAction()
        {
            Icon = "icon-settings";
        }
    }
}
