/*
 * Abstract base for dashboard cards: the display properties have protected setters, so only
 * subclasses fill them, and each subclass supplies its value through GetValue.
 */
using Konstrukt.Configuration.Actions;
using Konstrukt.Models;

namespace Konstrukt.Configuration.Cards
{
    /// <summary>
    /// Dashboard card base; by default Icon is "icon-info" and Color is "blue".
    /// </summary>
    public abstract class KonstruktCard
    {
        public virtual string Alias { get; protected set; }
        public virtual string Name { get; protected set; }
        public virtual string Icon { get; protected set; }
        public virtual string Color { get; protected set; }
        public virtual string Suffix { get; protected set; }
        public KonstruktCard() 
        {
            Icon = "icon-info";
            Color = "blue";
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the default icon and color are kept
        /// when only an alias and name are given.
        /// </summary>
        public KonstruktCard(string alias, string name) : this() 
        {
            Alias = alias;
            Name = name;
        }

        public abstract object GetValue(object parentId = null);
    }
}
