using System;
using System.ComponentModel.DataAnnotations;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents relatively positioning a Konstrukt item against a target of the given type
    /// </summary>
    public class KonstruktRelativePosition<T>
    {
        /// <summary>
        /// Gets the expression used determine the target for the given <see cref="Type"/>
        /// </summary>
        public Predicate<T> MatchExp { get; set; }
        /// <summary>
        /// Gets the position of the Konstrukt item for the given target
        /// </summary>
        public KonstruktRelativePositionType Type { get; set; }
    }

    /// <summary>
    /// Represents relatively positioning a Konstrukt item
    /// </summary>
    public class KonstruktRelativePosition
    {
        /// <summary>
        /// Gets the alias of the target
        /// </summary>
        public string TargetAlias { get; set; }
        /// <summary>
        /// Gets the position of the Konstrukt item for the given target
        /// </summary>
        public KonstruktRelativePositionType Type { get; set; }
    }
}
