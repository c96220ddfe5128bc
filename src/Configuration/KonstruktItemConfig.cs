using System.ComponentModel.DataAnnotations;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration of a Konstrukt item <see cref="KonstruktParentItemConfig">parent</see> or <see cref="KonstruktChildItemConfig">child</see>
    /// </summary>
    public class KonstruktItemConfig
    {
        /// <summary>
        /// The alias of the item
        /// </summary>
        [Required]
        [RegularExpression("[a-z0-9]*")]
        public virtual string Alias { get; internal set; }
        /// <summary>
        /// The alias is stored unchecked. The lowercase alphanumeric pattern is only enforced when
        /// the validator runs. The pattern is not anchored, so how strict it is depends on how the
        /// validator applies it.
        /// </summary>
        protected KonstruktItemConfig(string alias)
        {
            this.Alias = alias;
        }
    }
}
