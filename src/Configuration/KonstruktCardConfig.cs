/*
 * Holds the settings of a card shown for a collection: its name, icon, color and optional where
 * clause, plus a formatter for a long value and a suffix that are assigned later within the
 * assembly.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Defines a Card for a Konstrukt collection
    /// </summary>
    public class KonstruktCardConfig : KonstruktItemConfig
    {
        [Required]
        public string Name { get; internal set; }

        public string Icon { get; internal set; }
        public string Color { get; internal set; }
        public Func<long, object> Format { get; internal set; }
        public string Suffix { get; internal set; }
        public LambdaExpression WhereClauseExpression { get; internal set; }

        internal KonstruktCardConfig(string alias, string name, string icon, string color, LambdaExpression whereClauseExpression) : base(alias)
        {
            Name = name;
            // A missing icon falls back to "icon-info" and a missing color to "blue"; Format and
            // Suffix stay null until assigned.
            Icon = icon ?? "icon-info";
            Color = color ?? "blue";
            WhereClauseExpression = whereClauseExpression;
        }
    }
}
