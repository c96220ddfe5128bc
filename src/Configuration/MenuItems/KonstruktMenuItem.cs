/*
 * Obsolete menu item model plus the action kinds it can carry: a route, a JavaScript method name,
 * or a dialog with a title and either a view or a URL.
 */
using System;
using System.Collections.Generic;

namespace Konstrukt.Configuration.MenuItems
{
    [Obsolete("Use KonstruktMenuAction instead")]
    public class KonstruktMenuItem
    {
        public string Alias { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        /// <summary>
        /// Holds one of the action classes below, all of which implement IKonstruktMenuItemAction.
        /// </summary>
        public IKonstruktMenuItemAction Action { get; set; }

        public Dictionary<string, object> AdditionalData { get; set; }
        public bool SeparatorBefore { get; set; }

        /// <summary>
        /// New items start with the "folder" icon and an empty AdditionalData dictionary, so
        /// callers can add entries without creating the dictionary.
        /// </summary>
        public KonstruktMenuItem()
        {
            AdditionalData = new Dictionary<string, object>();
            Icon = "folder";
        }

        /// <summary>
        /// Chains to the default constructor so the icon and dictionary defaults survive.
        /// </summary>
        public KonstruktMenuItem(string alias, string name) : this()
        {
            Alias = alias;
            Name = name;
        }
    }

    public class KonstruktMenuItemRouteAction : IKonstruktMenuItemAction
    {
        public string Route { get; set; }

        public KonstruktMenuItemRouteAction(string route)
        {
            Route = route;
        }
    }

    public class KonstruktMenuItemJavacriptAction : IKonstruktMenuItemAction
    {
        public string JsMethod { get; set; }

        public KonstruktMenuItemJavacriptAction(string jsMethod)
        {
            JsMethod = jsMethod;
        }
    }


    /// <summary>
    /// Shared base for the two dialog actions, each of which sets Title in its constructor.
    /// </summary>
    public abstract class KonstruktMenutItemDialogAction : IKonstruktMenuItemAction
    {
        public string Title { get; set; }
    }

    public class KonstruktMenutItemDialogViewAction : KonstruktMenutItemDialogAction
    {
        public string View { get; set; }

        public KonstruktMenutItemDialogViewAction(string title, string view)
        {
            Title = title;
            View = view;
        }
    }

    public class KonstruktMenutItemDialogUrlAction : KonstruktMenutItemDialogAction
    {
        public string Url { get; set; }

        public KonstruktMenutItemDialogUrlAction(string title, string url)
        {
            Title = title;
            Url = url;
        }
    }
}
