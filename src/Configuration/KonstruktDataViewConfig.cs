using System.Linq.Expressions;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration of a data view
    /// </summary>
    public class KonstruktDataViewConfig
    {
        /// <summary>
        /// Gets the alias of the data view
        /// </summary>
        public string Alias { get; internal set; }
        /// <summary>
        /// Gets the name of the data view
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the group of the data view
        /// </summary>
        public string Group { get; internal set; }
        /// <summary>
        /// Gets the where clause expression of the data view
        /// </summary>
        public LambdaExpression WhereClauseExpression { get; internal set; }
        /// <summary>
        /// Every value is stored as given. A null where clause is not rejected here.
        /// </summary>
        internal KonstruktDataViewConfig(
            string alias,
            string name,
            string group,
            LambdaExpression whereClauseExpression)
        {
            this.Alias = alias;
            this.Name = name;
            this.Group = group;
            this.WhereClauseExpression = whereClauseExpression;
        }
    }
}
