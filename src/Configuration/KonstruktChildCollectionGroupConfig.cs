namespace Konstrukt.Configuration
{
    /// <summary>
    /// Defines a grouping of collections in the main (available from the collection drop down) tree
    /// </summary>
    public class KonstruktChildCollectionGroupConfig : KonstruktParentItemConfig
    {
        public string Name { get; internal set; }
        public string Icon { get; internal set; }

        internal KonstruktChildCollectionGroupConfig(string alias, string name, string icon = null) : base(alias)
        {
            Name = name;
            // If no icon is given, the default is a list icon.
            Icon = icon ?? "icon-list";
        }
    }
}
